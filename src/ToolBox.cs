using UnityEngine;
using UnityEngine.AI;

namespace Toolbox
{
    public static class ToolBox
    {
        /// <summary>
        /// A random point within distance of origin, brought onto the navmesh.
        /// </summary>
        public static Vector3 GetRandomPositionOnNavmesh(Vector3 origin, float distance)
        {
            Vector3 randomPoint = origin + Random.insideUnitSphere * distance;
            NavMeshHit hit;
            NavMesh.SamplePosition(randomPoint, out hit, distance, NavMesh.AllAreas);
            return hit.position;
        }
    }
}
