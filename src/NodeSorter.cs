/*
 * Orders tree nodes so that folders come before any other node type, and nodes of the same type
 * sort by their text, ignoring case.
 */
using System.Collections;
using System.Windows.Forms;

namespace WBDownload
{
  public class NodeSorter : System.Collections.IComparer
  {
    public int Compare(object x, object y)
    {
      TreeNode tx = x as TreeNode;
      NodeTypes txt = (tx.Tag as INodeType).NodeType;

      TreeNode ty = y as TreeNode;
      NodeTypes tyt = (ty.Tag as INodeType).NodeType;

      if (txt == tyt)
       return string.Compare(tx.Text, ty.Text, true);
      else if (txt == NodeTypes.Folder)
          return -1;
      else
          return 1;
    }
  }
}
