/*
 * Picks a working directory, either the first argument or the running executable's own folder,
 * writes an embedded resource to pscCert.dll there when that file is absent, and then runs the
 * project form.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace WBDownload
{
  internal static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      string cd = string.Empty;

      // Combining with "." and taking FullName turns a relative argument into an absolute path.
      if (args.Length != 0)
        cd = new DirectoryInfo(Path.Combine(args[0], ".")).FullName;
      else 
        cd = System.IO.Path.GetDirectoryName( new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath);
      System.Environment.CurrentDirectory = cd;
      FileInfo cert = new FileInfo("pscCert.dll");

      if (cert.Exists == false)
      {
        BinaryWriter binWriter = new BinaryWriter(
             File.Open(cert.Name, FileMode.Create));



        binWriter.Write(Properties.Resources.pscCert);

        binWriter.Close();
      }

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      Application.Run(new frmProjects());
    }
  }
}
