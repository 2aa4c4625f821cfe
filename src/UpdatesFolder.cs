/*
 * Holds a folder node's tag data, namely a local folder path and a list of links that stays null
 * until assigned, and it sorts ahead of other nodes.
 */
using System.Collections.Generic;

namespace WBDownload
{
  [System.ComponentModel.DesignerCategory("")]
  public class DummyEvents
  {
  }

  class UpdatesFolder : INodeType
  {
    public List<UpdatesLink> Links { get; set; }

    public string LocalFolder { get; set; }

    public UpdatesFolder()
    {
      Links = null;
    }

    public NodeTypes NodeType
    {
      get { return NodeTypes.Folder; }
    }


  }
}
