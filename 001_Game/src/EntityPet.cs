/*
 * Moving entity subclass with no behavior beyond its base class.
 */
using UnityEngine;

public class EntityPet : EntityMoveable
{
    public EntityPet() {
        
    }
}
