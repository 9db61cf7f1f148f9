/*
 * Rolls a random integer damage amount for an attack.
 */
using UnityEngine;

public class DamageBase {
    public const int DAMAGE_RANGE_CIRCLR = 101;
    public static int GetDamage(EntityBase kAttacker, EntityBase kDefender){
        // Integer Random.Range excludes the maximum, so damage is 1 to 4.
        return Random.Range(1, 5);
    }
}
