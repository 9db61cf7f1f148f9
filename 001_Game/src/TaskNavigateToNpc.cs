/// <summary>
/// Plain holder of a task id, target NPC and start-NPC flag.
/// </summary>
public class TaskNavigateToNpc
{
    public int TaskId;
    public int TargetNpc;
    public bool IsStartNpc;
}
