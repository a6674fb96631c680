/*
 * Immutable record of a spawn point's position, rotation and string Id; the Transform constructor
 * copies the transform's current position and rotation.
 */
using UnityEngine;

public class SpawnPointInfo
{
    public SpawnPointInfo(Vector3 position, Quaternion rotation, string id)
    {
        Position = position;
        Rotation = rotation;
        Id = id;
    }
    
    public SpawnPointInfo(Transform transform, string id)
    {
        Position = transform.position;
        Rotation = transform.rotation;
        Id = id;
    }
    
    public Vector3 Position { get; }
    
    public Quaternion Rotation { get; }
    
    public string Id { get; }
}
