/*
 * Overrides the launcher's firing step to spawn a cube at the stored destination using the ghost
 * cube's placement data, then queue it for collision checking and animate it.
 */
using UnityEngine;
namespace Mothership
{
    class MirrorCubeLauncher : CubeLauncher
    {
        protected override void ActuallyFireCubeLauncher()
        {
            Int3 targetCubeGridPos = _destinationCubeGridPos;
            Int3 targetOldCubeGridPos = _destinationAdjacentGridPos;
            GameObject cube = machineBuilder.SpawnCubeWithDisplacement(targetCubeGridPos, targetOldCubeGridPos, _ghostCube.cubeUp, _ghostCube.currentCube, _ghostCube.rotation, _ghostCube.cubeCaster, _destinationCubeRotation);
            
            // A null spawn skips all collision and tween setup.
            if (cube != null)
            {
                CubeCollisionCheckerComponent cubeChecker = cube.GetComponent<CubeCollisionCheckerComponent>();
                // A checker is added when the spawned object lacks one, so every spawned cube has
                // one wired to the shared machineCollisionChecker before it is queued.
                if (cubeChecker == null)
                {
                    cubeChecker = cube.AddComponent<CubeCollisionCheckerComponent>();
                }
                cubeChecker.machineCollisionChecker = machineCollisionChecker;
                cubeChecker.MoveToQueueCheckCollisionLayer();
                machineCollisionChecker.QueueObject(cube);
                AddCubeLaunchTweener(cube);
            }
        }
    }
}
