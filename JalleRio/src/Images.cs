/*
 * Produces a bitmap icon for a command line, file name or web address by trying progressively
 * broader sources. It tries the path with its arguments trimmed, then the name with ".exe"
 * appended, then a search of PATH and registry application entries. Web addresses then try the
 * default browser. The last resort is the icon of shell32.dll. searchFullPath and defaultBrowser
 * are the PATH and registry helpers, and IsImageFile separately classifies files by extension.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.IO;
using NLog;

namespace JalleRio
{
  public class Images
  {
    public static Image ExtractIcon(string file)
    {
      Icon icon = null;

      try
      {
        // Cuts arguments off the command. "notepad.exe c:\a.txt" keeps up to ".exe" (index plus 4)
        // and gives "notepad.exe". Otherwise the text is cut at the first space followed by a
        // quote, so "app 'x'" gives "app". A match at index 0 is ignored.
        int indexExe = file.IndexOf(".exe ");
        if (indexExe < 0) { indexExe = file.IndexOf(".bat "); }
        if (indexExe > 0)
        {
          file = file.Substring(0, indexExe + 4);
        }
        else
        {
          indexExe = file.IndexOf(" '");
          if (indexExe < 0) { indexExe = file.IndexOf(" \""); }
          if (indexExe > 0)
          {
            file = file.Substring(0, indexExe);
          }
        }

        // ExtractAssociatedIcon throws when the file cannot be found, which sends control into the
        // fallbacks below.
        icon = Icon.ExtractAssociatedIcon(file);
      }
      catch (Exception)
      {
        // Retries a bare name such as "notepad" as "notepad.exe".
        if (!file.ToLower().EndsWith(".exe"))
        {
          try
          {
            icon = Icon.ExtractAssociatedIcon(file + ".exe");
          }
          catch (Exception)
          { /* 
             * could not Extract Exe file"
             */
          }
        }

        if (icon == null)
        {
          // searchFullPath returns an empty string when neither PATH nor the registry yields a
          // path, and the lookup is then skipped.
          string fullPath = searchFullPath(file);
          if (fullPath.Length > 0)
          {
            try
            {
              icon = Icon.ExtractAssociatedIcon(fullPath);
            }
            catch (Exception)
            {
              // File not found!
            }
          }
        }
      }

      // If the user's URL by browser can't be ascertained, or the file is an HTML file,
      //    try using the first browser accessed via the registry
      if (icon == null && (file.ToLower().Contains("www.") || file.ToLower().Contains("http")))
      {
        try
        {
          icon = Icon.ExtractAssociatedIcon(defaultBrowser());
        }
        catch (Exception)
        {
          // use the widows DLL icon
        }
      }

      if (icon == null)
      {
        // This last attempt has no try block, so an exception here reaches the caller.
        icon = Icon.ExtractAssociatedIcon(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\shell32.dll");
      }

      return icon.ToBitmap();
    }

    private static string searchFullPath(string file)
    {
      // For "tool.bat", exe is true, extExe is true and extBat is false. For "tool", exe is false
      // and both extension flags are true.
      bool exe = file.ToLower().EndsWith(".exe") || file.ToLower().EndsWith(".bat");
      bool extExe = !(file.ToLower().EndsWith(".exe"));
      bool extBat = !(file.ToLower().EndsWith(".bat"));

      string filePath;
      RegistryKey key;
      string pathVar = Environment.GetEnvironmentVariable("path");
      // PATH folders are tried in order, and the first existing candidate wins. Each folder is
      // checked for the name as given (only when it already has an extension), then with ".exe",
      // then with ".bat".
      string[] folders = pathVar.Split(';');
      foreach (string folder in folders)
      {
        if (exe && File.Exists(folder + "\\" + file))
        {
          return folder + "\\" + file;
        }
        else if (extExe && File.Exists(folder + "\\" + file + ".exe"))
        {
          return folder + "\\" + file + ".exe";
        }
        if (extBat && File.Exists(folder + "\\" + file + ".bat"))
        {
          return folder + "\\" + file + ".bat";
        }
      }

      filePath = string.Empty;
      key = null;
      if (exe)
      {
        try
        {
          // Names that already carry an extension read the "Shell" value under the application's
          // registry key.
          key = Registry.LocalMachine.OpenSubKey("Software\\Classes\\Applications\\" + file);
          if (key != null)
          {
            var val = key.GetValue("Shell");
            if (val != null) filePath = val.ToString();
          }
        }
        finally { if (key != null) key.Close(); }
      }

      // Both operands are plain flags, so "&" gives the same result as "&&" here.
      if (filePath.Length == 0 & extExe)
      {
        try
        {
          // Tries the open command, then the edit command, then the App Paths entry, stopping at
          // the first key that exists.
          key = Registry.LocalMachine.OpenSubKey("Software\\Classes\\Applications\\" + file + ".exe\\Shell\\Open\\Command");
          if (key == null)
          {
            key = Registry.LocalMachine.OpenSubKey("Software\\Classes\\Applications\\" + file + ".exe\\Shell\\Edit\\Command");
          }
          if (key == null)
          {
            key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + file + ".exe");
          }
          if (key != null)
          {
            var val = key.GetValue(null);
            if (val != null)
            {
              // The default value is lowercased and its quotes removed. Example: "c:\p\app.exe" /n
              // %1 becomes c:\p\app.exe, since trailing arguments are cut after the last ".exe".
              filePath = key.GetValue(null).ToString().ToLower().Replace("\"", "");
              if (!filePath.EndsWith(".exe"))
              {
                filePath = filePath.Substring(0, filePath.LastIndexOf(".exe") + 4);
              }
              // The two environment tokens are expanded only when they start the path.
              if (filePath.StartsWith("%programfiles%"))
              {
                filePath = filePath.Replace("%programfiles%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
              }
              if (filePath.StartsWith("%systemroot%"))
              {
                filePath = filePath.Replace("%systemroot%", Environment.GetFolderPath(Environment.SpecialFolder.System));
              }
            }
          }
        }
        finally { if (key != null) key.Close(); }
      }

      return filePath;
    }

    private static string defaultBrowser()
    {
      string browserPath = string.Empty;
      RegistryKey key = null;
      try
      {
        // Reads the command registered for the HTTP protocol and trims it to the executable, the
        // same way as the App Paths lookup above.
        key = Registry.ClassesRoot.OpenSubKey("HTTP\\shell\\open\\command");
        browserPath = key.GetValue(null).ToString().ToLower().Replace("\"", "");
        if (!browserPath.EndsWith(".exe"))
        {
          browserPath = browserPath.Substring(0, browserPath.LastIndexOf(".exe") + 4);
        }
      }
      finally { if (key != null) key.Close(); }
      return browserPath;
    }

    public static bool IsImageFile(string file)
    {
      string ext = Path.GetExtension(file);
      // The comparison is case-insensitive, so ".PNG" matches. A name without an extension gives
      // "" and returns false.
      switch (ext.ToLower())
      {
        case ".bmp": return true;
        case ".ico": return true;
        case ".gif": return true;
        case ".jpg": return true;
        case ".jpeg": return true;
        case ".png": return true;
        case ".tif": return true;
        case ".tiff": return true;
        default: return false;
      }
    }
  }
}
