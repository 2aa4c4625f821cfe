/*
 * Keeps application settings and extra per-website data in one XML file beside the executable,
 * named after the application with a .settings extension. A single document, loaded lazily and
 * shared by every instance, is read by GetPropertyValues and written by SetPropertyValues.
 * Settings marked with SettingsManageabilityAttribute sit directly under the Settings root, and
 * the rest sit under an element named after the machine. The same document holds FTP details with
 * RSA-encrypted passwords, the links between folders of different websites with their file
 * selections and exclusions, and the local folder chosen for each website folder. The link, folder
 * and FTP methods only change the document in memory; it reaches disk only when SetPropertyValues
 * saves it.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections.Specialized;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Collections;

namespace WBDownload
{
   /// <summary>
   /// The IsRoaming parameter of the public methods selects the subtree: true works directly under
   /// Settings, false under Settings/&lt;machine name&gt;, as built by RootName.
   /// </summary>
   public class PortableSettingsProvider : SettingsProvider
   {
      private const string FTP_NODE = "ftp";
      private const string LINKS_NODE = "Links";
      private const string EXCLUDES_NODE = "Excludes";
      /// <summary>
      /// EXCLUDE_FILE_NODE and SOURCE_FILE_NODE share the name File, and EXCLUDE_FOLDER_NODE also
      /// names the target and source path elements of the Links tree. A File element therefore
      /// means a selected file when it sits directly in a source path element, and an exclusion
      /// when it sits inside Excludes.
      /// </summary>
      private const string EXCLUDE_FILE_NODE = "File";
      private const string EXCLUDE_FOLDER_NODE = "Folder";
      public const string SOURCE_FILE_NODE = "File";
      private const string FOLDERS_NODE = "Folders";
      private const string SETTINGSROOT = "Settings";

      /// <summary>
      /// Looks up the instance registered with the default settings under the key WBDownload; the
      /// as-cast yields null if that entry is of another type.
      /// </summary>
      public static PortableSettingsProvider Provider()
      {
         return Properties.Settings.Default.Providers["WBDownload"] as PortableSettingsProvider;
      }

      /// <summary>
      /// Used for storing and retrieving ftp properties
      /// </summary>
      public class FtpElement
      {
         /// <summary>
         /// This is the per-website element created by GetFTPProperties, and each accessor reads or
         /// writes one of its attributes. Those attributes must already exist, because a missing
         /// one makes the indexer return null and the Value access throw.
         /// </summary>
         private XmlElement Node { get; set; }

         public FtpElement(XmlElement node)
         {
            this.Node = node;
         }

         public string FtpWebsite
         {
            get { return Node.Attributes["website"].Value; }
            set { Node.Attributes["website"].Value = value; }

         }

         public string Username
         {
            get { return Node.Attributes["username"].Value; }
            set { Node.Attributes["username"].Value = value; }
         }

         public string Path
         {
            get { return Node.Attributes["path"].Value; }
            set { Node.Attributes["path"].Value = value; }
         }

         /// <summary>
         /// Only the encrypted form is stored, and reading decrypts on each access.
         /// </summary>
         public string Password
         {
            get { return DecryptPassword(Node.Attributes["password"].Value); }
            set { Node.Attributes["password"].Value = EncryptPassword(value); }
         }

         /// <summary>
         /// Encrypts with the RSA key held in the key container named by the CryptoContainer
         /// setting, so the stored value can only be read back with that same key. The text is
         /// converted as ASCII, encrypted with PKCS#1 v1.5 padding (the false argument) and
         /// returned as Base64.
         /// </summary>
         private string EncryptPassword(string password)
         {
            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider(
                new CspParameters() { KeyContainerName = Properties.Settings.Default.CryptoContainer });

            ASCIIEncoding ByteConverter = new ASCIIEncoding();

            byte[] PlainText = ByteConverter.GetBytes(password);
            byte[] CypherText = RSA.Encrypt(PlainText, false);
            RSA.Clear();
            return Convert.ToBase64String(CypherText);
         }

         /// <summary>
         /// Reverses EncryptPassword. An empty stored value returns at once, and a
         /// CryptographicException, for example from a container holding a different key, also
         /// yields an empty string. A value that is not valid Base64 throws FormatException from
         /// Convert.FromBase64String, which is outside the try.
         /// </summary>
         private string DecryptPassword(string password)
         {
            if (password.Length == 0)
               return "";

            byte[] CypherText = Convert.FromBase64String(password);

            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider(
                new CspParameters() { KeyContainerName = Properties.Settings.Default.CryptoContainer });

            try
            {
               byte[] PlainText = RSA.Decrypt(CypherText, false);

               ASCIIEncoding ByteConverter = new ASCIIEncoding();
               return ByteConverter.GetString(PlainText);
            }
            catch (CryptographicException)
            {
               return "";
            }
            finally
            {
               // Runs on success and failure alike, so the provider is released either way.
               RSA.Clear();
            }
         }
      }

      /// <summary>
      /// TargetFolder, SourceLink, SourceFolder and SourceExclude mirror the Links subtree in
      /// memory, and GetWebsiteLinks builds them. A target folder path holds the source projects
      /// linked into it, each source project holds the source folders taken from it, and each
      /// folder holds its selected file names and its exclusions.
      /// </summary>
      public class TargetFolder
      {
         public TargetFolder()
         {
            SourceProjects = new List<SourceLink>();
         }
         public string Folder { get; set; }
         public List<SourceLink> SourceProjects { get; set; }
      }

      public class SourceLink
      {
         public SourceLink()
         {
            SourceFolders = new List<SourceFolder>();
         }
         /// <summary>
         /// This is the top-level tree node of the source website, found by URL; it is null when no
         /// such node is in the tree.
         /// </summary>
         public TreeNode Website { get; set; }
         public List<SourceFolder> SourceFolders { get; set; }
      }
      public class SourceFolder
      {
         public SourceFolder()
         {
            Files = new List<string>();
            Excludes = new List<SourceExclude>();
         }
         public string Folder { get; set; }
         /// <summary>
         /// These are names of individually selected files. AddLink clears them, and the
         /// exclusions, when the folder itself is linked.
         /// </summary>
         public List<string> Files { get; set; }
         public List<SourceExclude> Excludes { get; set; }
      }

      public class SourceExclude
      {
         public SourceExclude()
         {
         }
         public string Name { get; set; }
         /// <summary>
         /// True for a File exclusion and false for a Folder exclusion.
         /// </summary>
         public bool IsFile { get; set; }
      }
      /// <summary>
      /// Returns an XPath for the subtree chosen by IsRoaming; the machine name is used directly as
      /// an element name.
      /// </summary>
      private string RootName(bool IsRoaming)
      {
         if (IsRoaming)
            return SETTINGSROOT;
         else
            return "Settings/" + Environment.MachineName;
      }

      /// <summary>
      /// Returns a wrapper over the ftp/&lt;Website&gt; element of the chosen subtree, creating the
      /// ftp element and the website element as needed. Website serves both as an XPath step and as
      /// an element name, so it has to be a valid XML name. A new website element gets all four
      /// attributes, empty, so that the FtpElement accessors find them.
      /// </summary>
      public PortableSettingsProvider.FtpElement GetFTPProperties(string Website, bool IsRoaming)
      {
         XmlElement RootNode = SettingsXML.SelectSingleNode(RootName(IsRoaming)) as XmlElement;
         XmlElement FtpNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + FTP_NODE) as XmlElement;
         if (FtpNode == null)
         {
            FtpNode = SettingsXML.CreateElement(FTP_NODE);
            RootNode.AppendChild(FtpNode);
         }
         XmlElement WebsiteNode = FtpNode.SelectSingleNode(Website) as XmlElement;
         if (WebsiteNode == null)
         {
            WebsiteNode = SettingsXML.CreateElement(Website);
            FtpNode.AppendChild(WebsiteNode);
            WebsiteNode.Attributes.Append(SettingsXML.CreateAttribute("website"));
            WebsiteNode.Attributes.Append(SettingsXML.CreateAttribute("username"));
            WebsiteNode.Attributes.Append(SettingsXML.CreateAttribute("path"));
            WebsiteNode.Attributes.Append(SettingsXML.CreateAttribute("password"));
         }
         return new FtpElement(WebsiteNode);
      }

      /// <summary>
      /// Only tests that the website element exists and creates nothing; an element whose
      /// attributes are all empty still counts as set.
      /// </summary>
      public bool AreFtpPropertiesSet(string Website, bool IsRoaming)
      {
         XmlElement FtpNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + FTP_NODE) as XmlElement;
         if (FtpNode == null)
            return false;
         XmlElement WebsiteNode = FtpNode.SelectSingleNode(Website) as XmlElement;
         if (WebsiteNode == null)
            return false;
         return true;
      }

      /// <summary>
      /// Compares the URL case-insensitively against the UpdatesInfo of each top-level node only,
      /// and returns null when none matches.
      /// </summary>
      private TreeNode FindWebsite(TreeView tv, string website)
      {
         foreach (TreeNode tn in tv.Nodes)
         {
            UpdatesInfo info = tn.Tag as UpdatesInfo;
            if (string.Compare(website, info.URL, true) == 0)
               return tn;
         }
         return null;
      }

      /// <summary>
      /// Rebuilds info.Links from the stored XML for this website. The nesting read is
      /// Links/Link(name = target website URL)/Folder(target path)/Link(source website
      /// URL)/Folder(source path). Under each source path, File children are selected files and an
      /// Excludes child holds File and Folder exclusions. With no Links element, or no Link for
      /// this URL, info.Links is left unchanged.
      /// </summary>
      public void GetWebsiteLinks(TreeNode website, bool IsRoaming)
      {
         List<TargetFolder> links = null;
         UpdatesInfo info = website.Tag as UpdatesInfo;
         TreeView tv = website.TreeView;
         XmlElement LinksNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + LINKS_NODE) as XmlElement;
         if (LinksNode == null)
            return;

         foreach (XmlElement TargetFolder in LinksNode.ChildNodes)
         {
            // Only the first Link element whose name matches the URL is read, because of the break
            // below.
            if (string.Compare(info.URL, TargetFolder.Attributes["name"].Value, true) == 0)
            {
               links = new List<TargetFolder>();
               foreach (XmlElement TargetElement in TargetFolder.ChildNodes)
               {
                  PortableSettingsProvider.TargetFolder t = new TargetFolder();
                  t.Folder = TargetElement.Attributes["name"].Value;
                  foreach (XmlElement Source in TargetElement.ChildNodes)
                  {
                     SourceLink s = new SourceLink();
                     // The source website is resolved against the same tree view, so this is null
                     // if that website is not loaded there.
                     s.Website = FindWebsite(tv, Source.Attributes["name"].Value);
                     foreach (XmlElement SourceFolder in Source.ChildNodes)
                     {
                        PortableSettingsProvider.SourceFolder sf = new SourceFolder();
                        sf.Folder = SourceFolder.Attributes["name"].Value;
                        if (SourceFolder.HasChildNodes)
                        {
                           foreach (XmlElement e in SourceFolder.ChildNodes)
                           {
                              // Any child that is not a File element is read as the Excludes
                              // container.
                              if (e.Name == SOURCE_FILE_NODE)
                                 sf.Files.Add(e.Attributes["name"].Value);
                              else
                              {
                                 foreach (XmlElement ExcludeElement in e.ChildNodes)
                                 {
                                    SourceExclude Exclude = new SourceExclude();
                                    Exclude.Name = ExcludeElement.Attributes["name"].Value;
                                    Exclude.IsFile = ExcludeElement.Name == "File";
                                    sf.Excludes.Add(Exclude);
                                 }
                              }
                           }
                        }
                        s.SourceFolders.Add(sf);
                     }
                     t.SourceProjects.Add(s);
                  }
                  links.Add(t);
               }
               info.Links = links;
               break;
            }
         }
      }

      /// <summary>
      /// Records that SourceNode of SourceProject is linked into TargetNode of TargetProject. It
      /// reuses each level of the Links tree that already exists, with names compared
      /// case-insensitively, and creates the rest. For example, linking file a.txt from folder Docs
      /// adds Folder(name = path of Docs)/File(name = a.txt). Linking Docs itself afterwards
      /// removes that File element.
      /// </summary>
      public void AddLink(TreeNode TargetProject, TreeNode TargetNode, TreeNode SourceProject, TreeNode SourceNode, bool IsRoaming)
      {
         XmlElement RootNode = SettingsXML.SelectSingleNode(RootName(IsRoaming)) as XmlElement;
         XmlElement LinksNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + LINKS_NODE) as XmlElement;
         if (LinksNode == null)
         {
            LinksNode = SettingsXML.CreateElement(LINKS_NODE);
            RootNode.AppendChild(LinksNode);
         }
         UpdatesInfo inf = TargetProject.Tag as UpdatesInfo;
         XmlElement Project = null;
         foreach (XmlElement proj in LinksNode.ChildNodes)
         {
            if (string.Compare(inf.URL, proj.Attributes["name"].Value, true) == 0)
            {
               Project = proj;
               break;
            }
         }
         if (Project == null)
         {
            // Both the target website level and the source website level are named Link, so only
            // their depth tells them apart.
            Project = SettingsXML.CreateElement("Link");
            Project.Attributes.Append(SettingsXML.CreateAttribute("name"));
            Project.Attributes["name"].Value = inf.URL;
            LinksNode.AppendChild(Project);
         }

         XmlElement targetElement = null;
         string TargetNodePath = frmProjects.GetNodeRelativePath(TargetNode);

         foreach (XmlElement element in Project.ChildNodes)
         {
            if (string.Compare(TargetNodePath, element.Attributes["name"].Value, true) == 0)
            {
               targetElement = element;
               break;
            }
         }
         if (targetElement == null)
         {
            targetElement = SettingsXML.CreateElement(EXCLUDE_FOLDER_NODE);
            targetElement.Attributes.Append(SettingsXML.CreateAttribute("name"));
            targetElement.Attributes["name"].Value = TargetNodePath;
            Project.AppendChild(targetElement);
         }


         XmlElement SourceProjectElement = null;
         inf = SourceProject.Tag as UpdatesInfo;
         foreach (XmlElement proj in targetElement.ChildNodes)
         {
            if (string.Compare(inf.URL, proj.Attributes["name"].Value, true) == 0)
            {
               SourceProjectElement = proj;
               break;
            }
         }
         if (SourceProjectElement == null)
         {
            SourceProjectElement = SettingsXML.CreateElement("Link");
            SourceProjectElement.Attributes.Append(SettingsXML.CreateAttribute("name"));
            SourceProjectElement.Attributes["name"].Value = inf.URL;
            targetElement.AppendChild(SourceProjectElement);
         }
         // The Tag of a source node must implement INodeType, and a file link is stored against
         // its parent folder's path.
         bool HasFile = (SourceNode.Tag as INodeType).NodeType == NodeTypes.File;
         string SourcePath;
         if (HasFile)
            SourcePath = frmProjects.GetNodeRelativePath(SourceNode.Parent);
         else
            SourcePath = frmProjects.GetNodeRelativePath(SourceNode);

         XmlElement SourcePathElement = null;
         foreach (XmlElement element in SourceProjectElement.ChildNodes)
         {
            if (string.Compare(SourcePath, element.Attributes["name"].Value, true) == 0)
            {
               SourcePathElement = element;
               break;
            }
         }
         if (SourcePathElement == null)
         {
            SourcePathElement = SettingsXML.CreateElement(EXCLUDE_FOLDER_NODE);
            SourcePathElement.Attributes.Append(SettingsXML.CreateAttribute("name"));
            SourcePathElement.Attributes["name"].Value = SourcePath;
            SourceProjectElement.AppendChild(SourcePathElement);
         }
         // A whole-folder link replaces any earlier file selections and exclusions under the same
         // path.
         if (!HasFile)
         {
            while (SourcePathElement.ChildNodes.Count != 0)
               SourcePathElement.RemoveChild(SourcePathElement.ChildNodes[0]);
            return;
         }
         //A source file has been selected so it goes in the Files list
         foreach (XmlElement element in SourcePathElement.ChildNodes)
         {
            // A file already listed, ignoring case, is not added twice.
            if (string.Compare(SourceNode.Text, element.Attributes["name"].Value, true) == 0)
               return;
         }
         XmlElement FileElement = SettingsXML.CreateElement(SOURCE_FILE_NODE);
         FileElement.Attributes.Append(SettingsXML.CreateAttribute("name"));
         FileElement.Attributes["name"].Value = SourceNode.Text;
         SourcePathElement.AppendChild(FileElement);
      }

      /// <summary>
      /// Walks up from tn until it reaches a Website-typed node. The result is null when no
      /// Link-typed node is met on the way, including when tn is itself the website.
      /// </summary>
      private TreeNode FindParentLink(TreeNode tn)
      {
         TreeNode tnFound = null;
         TreeNode tnParent = tn;

         while (true)
         {
            NodeTypes NodeType = (tnParent.Tag as INodeType).NodeType;
            if (NodeType == NodeTypes.Website)
               break;
            if (NodeType == NodeTypes.Link)
               tnFound = tn;
            tnParent = tnParent.Parent;
         }
         return tnFound;
      }

      /// <summary>
      /// Resolves the node an UpdatesLink points at from its source project and relative path. Like
      /// FindNodeByPath, it may return a partial match.
      /// </summary>
      public static TreeNode FindSourceNode(TreeNode tn)
      {
         UpdatesLink ul = tn.Tag as UpdatesLink;
         return FindNodeByPath(ul.SourceProject, ul.SourcePath);
      }

      /// <summary>
      /// Descends the tree one backslash-separated segment at a time, matching child text
      /// case-insensitively. When a segment is missing, it returns the deepest node matched so far,
      /// so Docs\Old\a.txt with no Old returns the Docs node, and a missing first segment returns
      /// null. Callers that need an exact hit compare the result's path, as GetWebsiteFolders does.
      /// </summary>
      public static TreeNode FindNodeByPath(TreeNode project, string sourcePath)
      {
         string[] splittext = sourcePath.Split('\\');
         TreeNode Result = null;

         TreeNodeCollection c = project.Nodes;
         foreach (string text in splittext)
         {
            TreeNode Found = null;
            foreach (TreeNode tn in c)
            {
               if (string.Compare(tn.Text, text, true) == 0)
               {
                  Found = tn;
                  break;
               }
            }
            if (Found == null)
               return Result;
            c = Found.Nodes;
            Result = Found;
         }
         return Result;
      }

      /// <summary>
      /// Adds one exclusion for link ul as seen from target Node, or removes the link when the
      /// excluded node is exactly its linked folder. It expects the Links element, the target
      /// website Link, a covering target Folder and the source website Link to exist already; none
      /// of them are created here.
      /// </summary>
      private void AddExclude(TreeNode Project, TreeNode Node, UpdatesLink ul, bool IsRoaming)
      {
         XmlElement LinksNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + LINKS_NODE) as XmlElement;
         string ProjectURL = (Project.Tag as UpdatesInfo).URL;
         XmlElement TargetProject = null;
         foreach (XmlElement prj in LinksNode.ChildNodes)
         {
            if (string.Compare(ProjectURL, prj.Attributes["name"].Value, true) == 0)
            {
               TargetProject = prj;
               break;
            }
         }
         //For percise exclusions, we need to compare the complete path because there could be rewind links
         XmlElement TargetElement = null;
         // Both sides get a trailing backslash and are lowercased, so the prefix test ignores case
         // and matches whole segments only: a target path bin\sub\ matches element bin\ but not
         // bi\.
         string TargetPath = (frmProjects.GetNodeRelativePath(Node) + "\\").ToLower();
         foreach (XmlElement element in TargetProject.ChildNodes)
         {
            string ElementPath = element.Attributes["name"].Value.ToLower() + "\\";
            if (TargetPath.StartsWith(ElementPath))
            {
               TargetElement = element;
               break;
            }
         }
         UpdatesInfo inf = ul.SourceProject.Tag as UpdatesInfo;
         XmlElement SourceElement = null;
         foreach (XmlElement er in TargetElement.ChildNodes)
            if (string.Compare(er.Attributes["name"].Value, inf.URL, true) == 0)
            {
               SourceElement = er;
               break;
            }
         // Source is the node the link points at. A file is located through its parent folder
         // path, and the same trailing-backslash prefix rule finds the source path element that
         // covers it.
         TreeNode Source = FindNodeByPath(ul.SourceProject, ul.SourcePath);
         NodeTypes NodeType = (Source.Tag as INodeType).NodeType;
         string SourcePath;
         if (NodeType == NodeTypes.File)
            SourcePath = (frmProjects.GetNodeRelativePath(Source.Parent) + "\\").ToLower();
         else
            SourcePath = (frmProjects.GetNodeRelativePath(Source) + "\\").ToLower();
         XmlElement SourceLink = null;
         foreach (XmlElement er in SourceElement.ChildNodes)
         {
            string LinkPath = er.Attributes["name"].Value.ToLower() + "\\";
            if (SourcePath.StartsWith(LinkPath))
            {
               // Excluding exactly the linked folder removes the link itself, with its file
               // selections and exclusions. Each parent element left empty is then pruned, up to
               // the Links element.
               if (SourcePath.Length == LinkPath.Length && NodeType == NodeTypes.Folder)
               {
                  SourceElement.RemoveChild(er);
                  if (SourceElement.ChildNodes.Count == 0)
                  {
                     TargetElement.RemoveChild(SourceElement);
                     if (TargetElement.ChildNodes.Count == 0)
                     {
                        TargetProject.RemoveChild(TargetElement);
                        if (TargetProject.ChildNodes.Count == 0)
                        {
                           LinksNode.RemoveChild(TargetProject);
                           if (LinksNode.ChildNodes.Count == 0)
                              (SettingsXML.SelectSingleNode(RootName(IsRoaming)) as XmlElement).RemoveChild(LinksNode);
                        }
                     }
                  }
                  return;
               }
               else
               {
                  // Any other covered node, including a file lying directly in the linked folder,
                  // becomes an exclusion under this link.
                  SourceLink = er;
                  break;
               }
            }
         }
         // The string indexer of XmlElement returns the first child element named Excludes, or
         // null when there is none.
         XmlElement Excludes = SourceLink[EXCLUDES_NODE];
         if (Excludes == null)
         {
            Excludes = SettingsXML.CreateElement(EXCLUDES_NODE);
            SourceLink.AppendChild(Excludes);
         }
         XmlElement ExcludeElement;
         // The exclusion element is named File or Folder after the node type, and GetWebsiteLinks
         // reads that name back as IsFile.
         if (NodeType == NodeTypes.File)
            ExcludeElement = SettingsXML.CreateElement(SOURCE_FILE_NODE);
         else
            ExcludeElement = SettingsXML.CreateElement(EXCLUDE_FOLDER_NODE);
         ExcludeElement.Attributes.Append(SettingsXML.CreateAttribute("name"));
         // The exclusion is stored relative to the link folder. For link "Docs" and source
         // "Docs\Old\a.txt", it skips 4 + 1 characters and stores "Old\a.txt"; for the project root
         // (an empty name) nothing is skipped.
         int LinkLen = SourceLink.Attributes["name"].Value.Length;
         ExcludeElement.Attributes["name"].Value = frmProjects.GetNodeRelativePath(Source).Substring(LinkLen == 0 ? 0 : LinkLen + 1);
         Excludes.AppendChild(ExcludeElement);
      }

      /// <summary>
      /// For a folder, every link attached to it gets the exclusion, and a folder with no links
      /// does nothing. For a Link node, the exclusion is applied against its parent folder. Other
      /// node types are ignored.
      /// </summary>
      public void AddExclude(TreeNode Project, TreeNode Node, bool IsRoaming)
      {
         NodeTypes NodeType = (Node.Tag as INodeType).NodeType;
         if (NodeType == NodeTypes.Folder)
         {
            UpdatesFolder fl = Node.Tag as UpdatesFolder;
            if (fl.Links == null)
               return;
            foreach (UpdatesLink ul in fl.Links)
               AddExclude(Project, Node, ul, IsRoaming);
         }
         else if (NodeType == NodeTypes.Link)
            AddExclude(Project, Node.Parent, Node.Tag as UpdatesLink, IsRoaming);
      }
      /// <summary>
      /// Drops the whole Links element of the chosen subtree for every website, and does nothing if
      /// there is none.
      /// </summary>
      public void DeleteSavedLinks(bool IsRoaming)
      {
         XmlElement LinksNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + LINKS_NODE) as XmlElement;
         if (LinksNode == null)
            return;
         LinksNode.ParentNode.RemoveChild(LinksNode);
      }

      /// <summary>
      /// Removes only this website's Link element, matched by URL ignoring case; the Links element
      /// stays even when it is left empty.
      /// </summary>
      public void DeleteSavedLinks(TreeNode Project, bool IsRoaming)
      {
         XmlElement LinksNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + LINKS_NODE) as XmlElement;
         if (LinksNode == null)
            return;
         string ProjectURL = (Project.Tag as UpdatesInfo).URL;
         XmlElement TargetProject = null;
         foreach (XmlElement prj in LinksNode.ChildNodes)
         {
            if (string.Compare(ProjectURL, prj.Attributes["name"].Value, true) == 0)
            {
               TargetProject = prj;
               break;
            }
         }
         if (TargetProject == null)
            return;
         LinksNode.RemoveChild(TargetProject);
      }

      /// <summary>
      /// Stores the local folder chosen for tree folder tn under Folders/Project(name = website
      /// URL)/Folder(name = relative path), as a folder attribute that each call overwrites.
      /// Missing levels are created, and existing ones are matched case-insensitively.
      /// </summary>
      public void AddFolder(TreeNode Project, TreeNode tn, bool IsRoaming)
      {
         XmlElement RootNode = SettingsXML.SelectSingleNode(RootName(IsRoaming)) as XmlElement;
         XmlElement FoldersNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + FOLDERS_NODE) as XmlElement;
         if (FoldersNode == null)
         {
            FoldersNode = SettingsXML.CreateElement(FOLDERS_NODE);
            RootNode.AppendChild(FoldersNode);
         }
         UpdatesInfo inf = Project.Tag as UpdatesInfo;
         XmlElement TargetProject = null;
         foreach (XmlElement prj in FoldersNode.ChildNodes)
         {
            if (string.Compare(inf.URL, prj.Attributes["name"].Value, true) == 0)
            {
               TargetProject = prj;
               break;
            }
         }
         if (TargetProject == null)
         {
            TargetProject = SettingsXML.CreateElement("Project");
            TargetProject.Attributes.Append(SettingsXML.CreateAttribute("name"));
            TargetProject.Attributes["name"].Value = inf.URL;
            FoldersNode.AppendChild(TargetProject);
         }
         //The folder can be selected or deselected, so it can exist or not.
         //First we look for the folder, and if not found, create it
         string NodePath = frmProjects.GetNodeRelativePath(tn);
         XmlElement targetFolder = null;
         foreach (XmlElement element in TargetProject.ChildNodes)
         {
            if (string.Compare(NodePath, element.Attributes["name"].Value, true) == 0)
            {
               targetFolder = element;
               break;
            }
         }
         if (targetFolder == null)
         {
            targetFolder = SettingsXML.CreateElement(EXCLUDE_FOLDER_NODE);
            targetFolder.Attributes.Append(SettingsXML.CreateAttribute("name"));
            targetFolder.Attributes["name"].Value = NodePath;
            TargetProject.AppendChild(targetFolder);
         }
         //We're now guaranteed that the folder has an "folder" attribute
         XmlAttribute attr = targetFolder.GetAttributeNode("folder");
         if (attr == null)
         {
            attr = SettingsXML.CreateAttribute("folder");
            targetFolder.Attributes.Append(attr);
         }
         //And now the new folder is set or reset
         attr.Value = (tn.Tag as UpdatesFolder).LocalFolder;
      }

      /// <summary>
      /// Returns true if at least one stored folder was applied to the tree. Stored paths that
      /// are not found in full are skipped.
      /// </summary>
      public bool GetWebsiteFolders(TreeNode website, bool IsRoaming)
      {
         UpdatesInfo info = website.Tag as UpdatesInfo;
         XmlElement FoldersNode = SettingsXML.SelectSingleNode(RootName(IsRoaming) + "/" + FOLDERS_NODE) as XmlElement;
         if (FoldersNode == null)
            return false;
         bool LoadedAll = false;
         // There is no break here, so every Project element matching the URL is applied, with
         // later ones overwriting earlier values.
         foreach (XmlElement element in FoldersNode.ChildNodes)
         {
            if (string.Compare(info.URL, element.Attributes["name"].Value, true) == 0)
            {
               foreach (XmlElement folder in element.ChildNodes)
               {
                  string folderName = folder.GetAttribute("name");
                  TreeNode project = FindNodeByPath(website, folderName);
                  // FindNodeByPath may stop at an ancestor, so the found node's relative path is
                  // compared with the stored one and partial matches are skipped.
                  if (project != null && string.Compare(frmProjects.GetNodeRelativePath(project), folderName, true) == 0)
                  {
                     (project.Tag as UpdatesFolder).LocalFolder = folder.GetAttribute("folder");
                     LoadedAll = true;
                  }

               }

            }
         }
         return LoadedAll;
      }

      /// <summary>
      /// Uses the product name unless it is blank, and otherwise the executable's file name without
      /// its extension. For Tool.exe, Name has length 8 and Extension .exe has length 4, giving
      /// Substring(0, 4) = Tool. The setter ignores assignments.
      /// </summary>
      public override string ApplicationName
      {
         get
         {
            if (Application.ProductName.Trim().Length > 0)
               return Application.ProductName;
            else
            {
               FileInfo fi = new FileInfo(Application.ExecutablePath);
               return fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);
            }
         }
         set
         {
         }
      }

      /// <summary>
      /// Registers under ApplicationName rather than the name passed in, while keeping the
      /// configuration entries in col.
      /// </summary>
      public override void Initialize(string name, NameValueCollection col)
      {
         base.Initialize(ApplicationName, col);
      }

      /// <summary>
      /// Settings live beside the executable. This method and GetAppSettingsFilename are virtual,
      /// so a subclass can move the file, and both SettingsXML and SetPropertyValues combine the
      /// two.
      /// </summary>
      public virtual string GetAppSettingsPath()
      {
         FileInfo fi = new FileInfo(Application.ExecutablePath);
         return fi.DirectoryName;
      }

      public virtual string GetAppSettingsFilename()
      {
         return ApplicationName + ".settings";
      }

      /// <summary>
      /// Holds the first collection returned by GetPropertyValues; later calls leave it unchanged.
      /// </summary>
      private static SettingsPropertyValueCollection Values
      {
         get;
         set;
      }

      /// <summary>
      /// Writes every value passed in, dirty or not, into the document, then saves the whole
      /// document. That save also persists any FTP, link, exclusion and folder edits made since the
      /// last one. Exceptions from Save are caught and dropped, so a failed write leaves the
      /// changes only in memory and no error reaches the caller.
      /// </summary>
      public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection propvals)
      {
         foreach (SettingsPropertyValue propVal in propvals)
         {
            SetValue(propVal);
         }
         try
         {
            SettingsXML.Save(Path.Combine(GetAppSettingsPath(), GetAppSettingsFilename()));
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Returns the serialized text for each property, with IsDirty false so freshly loaded values
      /// are not treated as changes. The settings base deserializes SerializedValue itself, and a
      /// missing entry yields the property's default, as GetValue decides.
      /// </summary>
      public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection props)
      {
         SettingsPropertyValueCollection sCol = new SettingsPropertyValueCollection();
         foreach (SettingsProperty setting in props)
         {
            SettingsPropertyValue spv = new SettingsPropertyValue(setting);
            spv.IsDirty = false;
            spv.SerializedValue = GetValue(setting);
            sCol.Add(spv);
         }
         if (Values == null)
            Values = sCol;
         return sCol;
      }

      /// <summary>
      /// The field is static, so every provider instance in the process shares one document, loaded
      /// on first access and not reloaded afterwards.
      /// </summary>
      private static XmlDocument m_SettingsXML = null;

      private XmlDocument SettingsXML
      {
         get
         {
            // Any exception from Load, such as a missing file or malformed XML, leads to the
            // fallback document below.
            if (m_SettingsXML == null)
            {
               m_SettingsXML = new XmlDocument();
               try
               {

                  m_SettingsXML.Load(Path.Combine(GetAppSettingsPath(), GetAppSettingsFilename()));
               }
               catch (Exception ex)
               {
                  // The fresh document has only a declaration and an empty Settings root; the
                  // per-machine element is added below.
                  XmlDeclaration xmldecl = m_SettingsXML.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
                  m_SettingsXML.AppendChild(xmldecl);
                  XmlNode node = m_SettingsXML.CreateNode(XmlNodeType.Element, SETTINGSROOT, "");
                  m_SettingsXML.AppendChild(node);

               }
               // FTP, link and folder edits need this machine's element before any save.
               if (m_SettingsXML.SelectSingleNode(RootName(false)) == null)
                  m_SettingsXML.SelectSingleNode(SETTINGSROOT).AppendChild(m_SettingsXML.CreateElement(Environment.MachineName));
            }
            return m_SettingsXML;
         }
      }

      /// <summary>
      /// SelectSingleNode returns null for a missing entry, and the InnerText access then throws.
      /// The catch therefore turns a missing setting into its DefaultValue text, or into an empty
      /// string when there is none.
      /// </summary>
      private string GetValue(SettingsProperty setting)
      {
         string ret = "";

         try
         {
            if (IsRoaming(setting))
               ret = SettingsXML.SelectSingleNode("Settings/" + setting.Name).InnerText;
            else
               ret = SettingsXML.SelectSingleNode("Settings/" + Environment.MachineName + "/" + setting.Name).InnerText;
         }
         catch (Exception ex)
         {
            if (setting.DefaultValue != null)
               ret = setting.DefaultValue.ToString();
            else
               ret = "";
         }

         return ret;
      }

      /// <summary>
      /// Updates the element's text in place when it exists. Otherwise it creates the element under
      /// Settings for a roaming setting, or under the machine element, which is created first if
      /// absent.
      /// </summary>
      private void SetValue(SettingsPropertyValue propVal)
      {
         XmlElement MachineNode = null;
         XmlElement SettingNode = null;
         try
         {
            if (IsRoaming(propVal.Property))
               SettingNode = (XmlElement)SettingsXML.SelectSingleNode("Settings/" + propVal.Name);
            else
               SettingNode = (XmlElement)SettingsXML.SelectSingleNode("Settings/" + Environment.MachineName + "/" + propVal.Name);
         }
         catch (Exception ex)
         {
            SettingNode = null;
         }

         if (SettingNode != null)
         {
            SettingNode.InnerText = propVal.SerializedValue.ToString();
         }
         else
         {
            if (IsRoaming(propVal.Property))
            {
               SettingNode = SettingsXML.CreateElement(propVal.Name);
               SettingNode.InnerText = propVal.SerializedValue.ToString();
               SettingsXML.SelectSingleNode(SETTINGSROOT).AppendChild(SettingNode);
            }
            else
            {
               try
               {
                  // SelectSingleNode returns null rather than throwing when the machine element is
                  // missing, so the null check below is what creates it in that case.
                  MachineNode = (XmlElement)SettingsXML.SelectSingleNode("Settings/" + Environment.MachineName);
               }
               catch (Exception ex)
               {
                  MachineNode = SettingsXML.CreateElement(Environment.MachineName);
                  SettingsXML.SelectSingleNode(SETTINGSROOT).AppendChild(MachineNode);
               }
               if (MachineNode == null)
               {
                  MachineNode = SettingsXML.CreateElement(Environment.MachineName);
                  SettingsXML.SelectSingleNode(SETTINGSROOT).AppendChild(MachineNode);
               }
               SettingNode = SettingsXML.CreateElement(propVal.Name);
               SettingNode.InnerText = propVal.SerializedValue.ToString();
               MachineNode.AppendChild(SettingNode);
            }
         }
      }

      /// <summary>
      /// A property counts as roaming when it carries any SettingsManageabilityAttribute, which is
      /// how the settings designer marks a roaming setting. Roaming values are shared by all
      /// machines using the file, and other values are kept per machine name.
      /// </summary>
      private bool IsRoaming(SettingsProperty prop)
      {
         foreach (DictionaryEntry d in prop.Attributes)
         {
            Attribute a = (Attribute)d.Value;
            if (a is SettingsManageabilityAttribute)
               return true;
         }
         return false;
      }
   }
}
