/*
 * Maps each NavMesh area name to the index NavMesh.GetAreaFromName returns for it, resolved once
 * when the class initializes.
 */
using UnityEngine.AI;

namespace MMO.Game.PathFinder
{
    public static class AreaType
    {
        public static string Area_Walkable = "Walkable";
        /// <summary>
        /// Static initializers run in textual order, so each name is assigned before its lookup
        /// reads it.
        /// </summary>
        public static int Area_Walkable_A = NavMesh.GetAreaFromName(Area_Walkable);
        public static string Area_Safe = "Safe";
        public static int Area_Safe_A = NavMesh.GetAreaFromName(Area_Safe);
        public static string Area_Not_Walkable = "Not Walkable";
        public static int Area_Not_Walkable_A = NavMesh.GetAreaFromName(Area_Not_Walkable);
        public static string Area_Flyable = "Flyable";
        public static int Area_Flyable_A = NavMesh.GetAreaFromName(Area_Flyable);
    }
}
