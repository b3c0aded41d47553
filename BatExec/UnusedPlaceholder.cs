/*
 * Declares an empty public class whose constructor does nothing.
 */
using System.Configuration.Install;
using Microsoft.Win32;
using System.Windows.Forms;

namespace BatExec
{
    public class UnusedPlaceholder
    {
        public UnusedPlaceholder()
        {
        }
    }
}
