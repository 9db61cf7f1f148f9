/// <summary>
/// Event kinds numbered from 1: get item, use skill, touch trigger, scene callback.
/// </summary>
internal enum CollectGetEvent
{
    CGE_GET_ITEM = 1,
    CGE_USE_SKILL,
    CGE_TOUCH_TRIGGER,
    CGE_SCENE_CALLBACK
}
