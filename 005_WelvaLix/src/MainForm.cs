/*
 * An empty form type with no members of its own.
 */
using System.Windows.Forms;

namespace WelvaLix
{
    class MainForm : Form
    {
    }
}
