/// <summary>
/// Returns true at the first child that succeeds; otherwise false, including when there are no
/// children.
/// </summary>
public class Selector<T> : BTNode<T>
{
  public override bool Run(T obj)
  {
    foreach (var node in m_ChildNodes)
    {
      if (node.Run(obj))
      {
        return true;
      }
    }

    return false;
  }
}
