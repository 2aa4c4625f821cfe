using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WBDownload
{
  class UpdatesInfo : INodeType
  {
    public UpdatesInfo()
    {
      Title = "";
      Version = "";
      WebSite = "";
      URL = "";
      Beta = "";
    }

    public string Title { get; set; }

    public string Version { get; set; }

    public string WebSite { get; set; }

    public string URL { get; set; }

    public string Beta { get; set; }
   
    public List<PortableSettingsProvider.TargetFolder> Links { get; set; }

    public NodeTypes NodeType
    {
      get { return NodeTypes.Project; }
    }
  }
  public class UpdatesLink : INodeType
  {
    public UpdatesLink()
    {
    }

    public string SourcePath { get; set; }

    public TreeNode SourceProject { get; set; }

    public NodeTypes NodeType
    {
      get { return NodeTypes.Link; }
    }
  }
}
