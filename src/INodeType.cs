namespace WBDownload
{
  // The values double as the ImageIndex of the tree's icons; Root and Website are other names of Project.
  public enum NodeTypes
  {
    Project = 0,
    Root = Project,
    Website = Project,
    Folder = 2,
    File = 3,
    Link = 5
  }

  public interface INodeType
  {
    NodeTypes NodeType { get; }
  }
}
