/*
 * The protocol-side spellings of entity kinds, actions and move types. Protocol.EntityType takes
 * its numbers from the global EntityType; the actions are ModAction's constant event ids
 * (1 run, 2 stand, as ModMove and SceneLogin start them); MOVE_TYPE.MOVE_STOP is the 0 that a
 * fresh MovementInfo holds.
 */
namespace Protocol
{
    public class EntityType
    {
        public const int PLAYER = global::EntityType.Player;
        public const int MAINROLE = global::EntityType.MainRole;
    }

    public class ActorAction
    {
        public const int ActorAction_RunMin = 1;
        public const int ActorAction_Stand = 2;
    }
}

namespace Proto
{
    public enum MOVE_TYPE
    {
        MOVE_STOP = 0,
    }
}
