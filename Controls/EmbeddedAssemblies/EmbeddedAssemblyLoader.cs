using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace EmbeddedAssemblies
{
internal class EmbeddedAssemblyLoader
{
private static Assembly loadedAssembly;

[System.Reflection.Obfuscation]
// Registers the ResourceResolve event handler to resolve resources
public static void RegisterResourceResolver()
{
	AppDomain.CurrentDomain.ResourceResolve +=
            new ResolveEventHandler(OnResourceResolve);
}

public static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
{
	if (Environment.Version.Major >= 4)
                // Check requesting assembly for .NET framework 4.0 and above
                if (typeof(ResolveEventArgs).GetProperty("RequestingAssembly").GetValue(args, new object[] { }) != Assembly.GetExecutingAssembly())
                    return null;

	string resourceName;
	lock (resourceNames)
	{
		if (loadedAssembly == null)
		{
			using (Stream assemblyStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("{FEA94A50-E5C8-4edd-BE62-F738BC8C043E}"))
			{
				loadedAssembly = Assembly.Load(DecryptAssembly(assemblyStream));

				if (loadedAssembly != null)
					resourceNames = loadedAssembly.GetManifestResourceNames();
			}
		}
	}

	resourceName = args.Name;

	for (int index = 0; index < resourceNames.Length; index++)
	    if (resourceNames[index] == resourceName)
		return loadedAssembly;

	return null;
}

private static byte[] DecryptAssembly(Stream resourceStream)
{
	BinaryReader reader = new BinaryReader(resourceStream);
	string k = reader.ReadString();
        byte[] data = reader.ReadBytes((int)(resourceStream.Length - resourceStream.Position));

	ICryptoTransform ct = null;

	//DES
	DESCryptoServiceProvider des = new DESCryptoServiceProvider();
	des.Key = System.Text.Encoding.ASCII.GetBytes(k);
    des.IV = System.Text.Encoding.ASCII.GetBytes(k);
    ct = des.CreateDecryptor();

	byte[] dataBuffer = data;
	MemoryStream tMS = new MemoryStream(dataBuffer);
	CryptoStream cs = new CryptoStream(tMS, ct, CryptoStreamMode.Read);

	return new BinaryReader(cs).ReadBytes((int)tMS.Length);
}

// Names of the resources held by the embedded assembly
private static string[] resourceNames = new string[0];
}
}
