/// <summary>
/// Runs every child, ignoring their results, and always returns true.
/// </summary>
public class Parallel<T> : BTNode<T>
{
  public override bool Run(T obj)
  {
    foreach (var node in m_ChildNodes)
    {
      node.Run(obj);
    }

    return true;
  }
}
