using System.Windows.Forms;
using Lab03;


class Program
{
    /// <summary>
    /// Entry point; Application.Run returns only after the main form closes.
    /// </summary>
    static void Main()
    {
        // Create the main window and run it
        Application.Run(new MainForm());
    }
}
