/// <summary>
/// Runs children in order until one fails. Returns true if at least the first child succeeded, and
/// false when the first fails or there are no children.
/// </summary>
public class Sequence<T> : BTNode<T>
{
  public override bool Run(T obj)
  {
    bool result = false;

    foreach (var node in m_ChildNodes)
    {
      if (node.Run(obj))
      {
        result = true;
      }
      else
      {
        return result;
      }
    }

    return result;
  }
}
