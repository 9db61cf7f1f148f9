/*
 * Which lists AIMemory.UpdateView refreshes: both, the mates or the enemies. The AI trees pass
 * 2 (the enemies) directly, as AI_FocusTarget does by name.
 */
public enum AIViewType
{
    ViewAll = 0,
    ViewMates = 1,
    ViewEnemys = 2,
}
