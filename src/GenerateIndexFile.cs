/*
 * Writes an HTML index page, index.html under the Projects folder of the working directory, that
 * lists the download tree held in a TreeNode hierarchy. Generate writes a fixed page head, then
 * GenerateNode walks the tree depth first and emits one JavaScript call per folder, script or
 * plain file. The page's embedded functions turn those calls into table rows. Sizes and hashes
 * come from the matching file on disk when it exists, and from the node's stored UpdatesFile data
 * otherwise. When the hashes differ, script metadata is read again from the file's own [Main] INI
 * section.
 */
using System.IO;
using System.Web;
using System.Windows.Forms;

namespace WBDownload
{
  class GenerateIndexFile
  {
    #region properties

    private TreeNode RootNode
    {
      get;
      set;
    }

    private int RootDirLen
    {
      get;
      set;
    }

    private IniFile FileVersion
    {
      get;
      set;
    }
    #endregion

    public GenerateIndexFile(TreeNode tn)
    {
      RootNode = tn;
      FileVersion = new IniFile("");
    }

    /// <summary>
    /// Page head up to an opened script block; %1 is replaced by the HTML-encoded root title, and
    /// Generate writes the closing tags after the node calls.
    /// </summary>
    const string header = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN"">
<html><head>
<meta content=""text/html; charset=UTF-8"" http-equiv=""content-type"">
<title>%1</title>
<meta content=""WBDownload 1.0.0"" name=""author"">
<meta content=""This page contains an index of files available for WinBuilder download"" name=""description"">
<style type=""text/css"">
table.container {width: 900px; text-align: left; margin-left: auto;margin-right: auto; cellpadding=""1"" cellspacing=""1""}
td.s1           {width: 180px; text-align: left; font-size: small;background-color: rgb(229, 223, 255); font-family: Arial}
td.version      {width: 30px; font-family: Arial; text-align: center; font-size: small;background-color: rgb(229, 223, 255);}
td.size         {width: 65px; font-family: Arial; text-align: center; font-size: small;background-color: rgb(229, 223, 255);}
td.comment      {font-family: Arial; text-align: center; font-size: small;background-color: rgb(229, 223, 255);}
td.author       {width: 80px; font-family: Arial; text-align: center; font-size: small; background-color: rgb(229, 223, 255);}
table.file      {width: 900px; text-align: left; margin-left: auto; margin-right: auto; border=""1"" cellpadding=""1"" cellspacing=""1"" font-size: small}
td.f2           {width: 150px; text-align: left; font-size: small;background-color: rgb(229, 223, 255); font-family: Arial}
td.f3           {width: 65px; text-align: right; font-size: small;background-color: rgb(229, 223, 255); font-family: Arial}
table.dir       {width: 952px; text-align: left; margin-left: auto;margin-right: auto; cellpadding=""2"" cellspacing=""2"" height: 29px; border=""1""}
td.d1           {background-color: rgb(153, 153, 255); text-align: left; height: 27px;}
</style>

<script type=""text/javascript"">
	function write_dir(l,f)
	{
		document.write(""<br><table class='dir'><tbody><tr><td class='d1'><span style='font-family:Arial;'><a name='0001'></a>&nbsp;&nbsp; &nbsp; &nbsp;<a href='"" + l + ""'><img alt='' src='http://downloads.example/images/folder.gif' border='0'>"" + f + ""</a></span><br></td></tr></tbody></table>"");
	}
	
	function write_script(f, t, v, s, c, a)
	{
		document.write(""<table class='container' <tr=''><tbody><tr><td class='s1'>&nbsp;<a href='"" + f + ""'><img alt='' src='http://downloads.example/images/script.gif' border='0'> "" + t + ""</a></td><td class='version'>""+ v + ""</td><td class='size'>"" + s + ""</td><td class='comment'>"" + c + ""</td><td class='author'>"" + a + ""</td></tr></tbody></table>"");
	}
	
	function write_file(f, t, s)
	{
		document.write(""<table class='file'><tbody><tr><td class='f2'>&nbsp;<a href='"" + f + ""'><img alt='' src='http://downloads.example/images/page.gif' border='0'> "" + t + ""</a></td><td class='f3'>"" + s + ""</td></tr></tbody></table>"");

	}
</script>

</head>
<body>
    <br><big><big><span style=""font-weight: bold;""><div style=""text-align: center;""><img alt=""WinBuilder"" src=""http://downloads.example/images/WinBuilder.gif"" border=""0""></div><br></span></big></big>
    <script type=""text/javascript"">
";

    /// <summary>
    /// Swaps space, comma, percent and double quote for "#$s", "#$c", "#$p" and "#$q", so "a b,c"
    /// becomes "a#$sb#$cc"; no replacement contains a replaced character, so the order of the
    /// Replace calls does not matter.
    /// </summary>
    public string InsertEscapeSequences(string val)
    {
      return val.Replace(" ", "#$s").Replace(",", "#$c").Replace("%", "#$p").Replace("\"", "#$q");
    }

    /// <summary>
    /// HTML-encodes first and then JavaScript-string-encodes, because each value ends up inside a
    /// double-quoted JS literal whose text document.write then parses as HTML.
    /// </summary>
    private static string ScriptArg(string val)
    {
      return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(val));
    }

    /// <summary>
    /// Builds the path relative to the tree root by prepending ancestor names until a Root-tagged
    /// node is reached; for Root &gt; A &gt; B and tn = B, "\B" becomes "\A\B" and the leading
    /// separator is dropped, giving "A\B" with no trailing backslash. A node with no parent gives
    /// "".
    /// </summary>
    private string GetFolderPath(TreeNode tn, StreamWriter sw)
    {
      if (tn.Parent == null)
      {
        return "";
      }
      else
      {
        var path = new System.Text.StringBuilder();

        path.Append("\\");
        path.Append(tn.Text);
        var node = tn.Parent;
        while ((node.Tag as INodeType).NodeType != NodeTypes.Root)
        {
          path.Insert(1, "\\");
          path.Insert(1, node.Text);
          node = node.Parent;
        }
        return path.ToString(1, path.Length - 1);
      }
    }

    /// <summary>
    /// True when any of the five metadata fields has text, which marks the entry as a script rather
    /// than a plain file; each field is expected to be non-null.
    /// </summary>
    public bool IsFullLine(UpdatesFile uf)
    {
      // if one field is not empty we treat it as a file with data
      if (uf.Version.Length != 0)
      {
        return true;
      }
      if (uf.Title.Length != 0)
      {
        return true;
      }
      if (uf.Description.Length != 0)
      {
        return true;
      }
      if (uf.Author.Length != 0)
      {
        return true;
      }
      if (uf.Contact.Length != 0)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Picks a unit by magnitude and formats with two decimals, so 500 gives "500 Bytes" and 1536
    /// gives "1.50 KB".
    /// </summary>
    private string ConvertFileSize(long filesize)
    {
      if (filesize < (1024 - 1))
      {
        return filesize.ToString() + " Bytes";
      }
      else if (filesize < (1024 * 1024))
      {
        return ((double)filesize / 1024).ToString("F2") + " KB";
      }
      else
      {
        return ((double)filesize / (1024 * 1024)).ToString("F2") + " MB";
      }
    }

    /// <summary>
    /// Emits a folder heading for every node except the top one, then this folder's file entries,
    /// and only then recurses, so each folder's files appear directly under its own heading.
    /// </summary>
    public void GenerateNode(TreeNode cnode, StreamWriter sw)
    {
      var rootinfo = RootNode.Tag as UpdatesInfo;

      string CurDir = GetFolderPath(cnode, sw);
      if (CurDir.Length > 0)
      {
        sw.WriteLine("        write_dir(\"" + ScriptArg("http://" + rootinfo.URL + "/" + CurDir.Replace("\\", "/")) + "\", \"" + ScriptArg(cnode.Text) + "\");"); // Folder
      }

      foreach (TreeNode tn in cnode.Nodes)
      {
        if ((tn.Tag as INodeType).NodeType == NodeTypes.File)
        { // It's a file
          var current = tn.Tag as UpdatesFile;
          string curURL = "http://" + rootinfo.URL + "/" + current.Path;
          // CurDir has no trailing backslash here, so a separator is added before the file name.
          System.IO.FileInfo realFile = new System.IO.FileInfo(System.Environment.CurrentDirectory + "\\Projects\\" + CurDir + "\\" + tn.Text);

          long realSize = current.FileSize;
          string realMd5 = current.MD5;
          // Values on disk take priority over the stored ones so the page matches the files being
          // published.
          if (realFile.Exists)
          {
            realSize = realFile.Length;
            realMd5 = frmProjects.GetMD5(realFile.FullName);
          }
          if (this.IsFullLine(current))
          { // it's a script
            string realVersion = current.Version;
            string realPluginName = current.Title;
            string realAuthor = current.Author;
            string realDescription = current.Description;
            FileVersion.Path = realFile.FullName;
            // The comparison ignores case; on a mismatch the stored metadata is treated as stale
            // and replaced with the file's own INI values.
            if (string.Compare(realMd5, current.MD5, true) != 0)
            { // Force upload script.ini for this entry if hashtables are not equal
              realVersion = FileVersion.IniReadValue("Main", "Version");
              realPluginName = FileVersion.IniReadValue("Main", "Title");
              realDescription = FileVersion.IniReadValue("Main", "Description");
              realAuthor = FileVersion.IniReadValue("Main", "Author");
            }
            // A script without a title is listed under its node text.
            if (realPluginName.Length == 0)
            {
              realPluginName = tn.Text;
            }
            sw.WriteLine("        write_script(\"" + ScriptArg(curURL) + "\", \"" + ScriptArg(realPluginName) + "\", \"" + ScriptArg(realVersion) + "\", \"" + ConvertFileSize(realSize) + "\", \"" + ScriptArg(realDescription) + "\", \"" + ScriptArg(realAuthor) + "\");");
          }
          else
          { // it's a simple file
            // Uses the stored size, not the disk size, to decide, so an entry whose stored size is
            // 0 is left off the page even if the file on disk has content.
            if (current.FileSize != 0)
            {
              sw.WriteLine("        write_file(\"" + ScriptArg(curURL) + "\", \"" + ScriptArg(tn.Text) + "\", \"" + ConvertFileSize(realSize) + "\");");
            }
          }
        }
      }
      // recurse folders
      foreach (TreeNode tn in cnode.Nodes)
      {
        // Folders that carry Links are not descended into.
        if (((tn.Tag as INodeType).NodeType == NodeTypes.Folder) && (tn.Tag as UpdatesFolder).Links == null)
        { // process sub-folders if not a link
          GenerateNode(tn, sw);
        }
      }
    }

    public void Generate()
    {
      var rootinfo = RootNode.Tag as UpdatesInfo;
      RootDirLen = (System.Environment.CurrentDirectory + "\\Projects").Length;
      // StreamWriter overwrites any existing index.html, and the Projects directory is created
      // first if it is missing.
      System.IO.FileInfo fi = new System.IO.FileInfo(System.Environment.CurrentDirectory + "\\Projects\\index.html");
      if (!fi.Directory.Exists)
      {
        fi.Directory.Create();
      }
      using (StreamWriter sw = new StreamWriter(fi.FullName))
      {
        sw.WriteLine(header.Replace("%1", HttpUtility.HtmlEncode(rootinfo.Title)));
        GenerateNode(RootNode, sw);
        // Closes the script block that the header left open.
        sw.WriteLine("    </script>\n</body>\n</html>");
        sw.Close();
      }
    }
  }
}
