/*
 * Declares an empty internal class in the Engine namespace, with no state or behaviour.
 */
namespace Engine
{
    class EntityCtrl
    {

    }
}
