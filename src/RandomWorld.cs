/*
 * Gives the assigned voxel world a random seed from 1 to 999 at Start.
 */
using UnityEngine;
using VoxelPlay;

public class RandomWorld : MonoBehaviour
{
    public WorldDefinition world;

    private void Start()
    {
        System.Random random = new System.Random();
        world.seed = random.Next(1, 1000);
    }
}
