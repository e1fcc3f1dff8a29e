using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Bunifu.UI.WinForms
{
    public partial class BunifuControlDragResizer
    {
        /// <summary>
        /// Gets all child controls within parent container along with their child controls.
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        public IEnumerable<Control> GetAllChildren(Control root)
        {
            var stack = new Stack<Control>();
            stack.Push(root);
            while (stack.Any())
            {
                var parent = stack.Pop();

                foreach (Control control in parent.Controls)
                    stack.Push(control);

                yield return parent;
            }

        }
    }
}
