/*
 * Per-type helpers for animated transitions. Each class reports the type it handles, makes an
 * independent boxed copy of a value, and produces a value part-way between a start and an end,
 * leaving the arithmetic to Utility.interpolate. The casts unbox exactly, so a boxed value of a
 * different numeric type throws InvalidCastException.
 */
using System;
using System.Drawing;

namespace Utilities.MeldaTo.Transitions
{
    class ManagedType_Color : IManagedType
    {
        public Type getManagedType()
        {
            return typeof(System.Drawing.Color);
        }
        public object copy(object o)
        {
            Color cSrc = (Color)o;
            // Rebuilding from the packed ARGB keeps the channel values but drops any known-color
            // name, so the copy need not compare equal to a named color such as Color.Red.
            System.Drawing.Color c = System.Drawing.Color.FromArgb(cSrc.ToArgb());
            return c;
        }
        public object getIntermediateValue(object start, object end, double dPercentage)
        {
            // Red, green, blue and alpha are each interpolated separately, so a change in
            // transparency happens alongside the colour change.
            Color cSrc = (Color)start;
            Color cDst = (Color)end;
            int sR = cSrc.R;
            int sG = cSrc.G;
            int sB = cSrc.B;
            int sA = cSrc.A;
            int dR = cDst.R;
            int dG = cDst.G;
            int dB = cDst.B;
            int dA = cDst.A;
            int r = Utility.interpolate(sR, dR, dPercentage);
            int g = Utility.interpolate(sG, dG, dPercentage);
            int b = Utility.interpolate(sB, dB, dPercentage);
            int a = Utility.interpolate(sA, dA, dPercentage);
            object o = System.Drawing.Color.FromArgb(a, r, g, b);
            return o;
        }
    }

    class ManagedType_Double : IManagedType
    {
        public Type getManagedType()
        {
            return typeof(double);
        }
        public object copy(object o)
        {
            // Unboxing and re-boxing yields a new box holding the same value, so the copy shares
            // nothing with the original.
            double dObject = (double)o;
            object copy = dObject;
            return copy;
        }
        public object getIntermediateValue(object start, object end, double dPercentage)
        {
            double dSrc = (double)start;
            double dDst = (double)end;
            object v = Utility.interpolate(dSrc, dDst, dPercentage);
            return v;
        }
    }

    class ManagedType_Float : IManagedType
    {
        public Type getManagedType()
        {
            return typeof(float);
        }
        public object copy(object o)
        {
            float fSrc = (float)o;
            object v = fSrc;
            return v;
        }
        public object getIntermediateValue(object start, object end, double dPercentage)
        {
            float fSrc = (float)start;
            float fDst = (float)end;
            object v = Utility.interpolate(fSrc, fDst, dPercentage);
            return v;
        }
    }

    /// <summary>
    /// Handles int properties: both endpoints are unboxed as int before Utility.interpolate is
    /// called with int arguments.
    /// </summary>
    class ManagedType_Int : IManagedType
    {
        public Type getManagedType()
        {
            return typeof(int);
        }
        public object copy(object o)
        {
            int nObject = (int)o;
            object nCopy = nObject;
            return nCopy;
        }
        public object getIntermediateValue(object start, object end, double dPercentage)
        {
            int nSrc = (int)start;
            int nDst = (int)end;
            object v = Utility.interpolate(nSrc, nDst, dPercentage);
            return v;
        }
    }
}
