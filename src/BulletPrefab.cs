/*
 * Asset describing a bullet kind: sprite choices, hitbox size and capsule-or-circle shape.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Bullet Archetype", menuName = "Bullet Archetype" , order = 1)]
public class BulletPrefab : ScriptableObject
{
    public Sprite[] bullets;
    public Vector2 size;
    public bool capsule;
}
