/*
 * Converts a NavMeshLink's settings, plus its GameObject's world position and rotation, to a JSON
 * string with JsonUtility, and turns such a string back into NavMeshLinkData, handing the position
 * and rotation out separately.
 */
using UnityEngine;
using UnityEngine.AI;

namespace MMO.Game.PathFinder
{
    [SerializeField]
    public class NavMeshLinkJson
    {
        public Vector3 startPoint;
        public Vector3 endPoint;
        public float width;
        public int cost;
        public int area;
        public int agentTypeID;
        public bool bidirectional;
        /// <summary>
        /// JsonUtility uses these field names as JSON keys, so renaming any of them, positon
        /// included, stops existing strings from reading back.
        /// </summary>
        public Vector3 positon;
        public Quaternion rotation;

        private NavMeshLinkJson()
        {

        }
        public static string ToJson(NavMeshLink nml)
        {
            NavMeshLinkJson json = new NavMeshLinkJson();
            // A null link still produces JSON, with every field left at its zero or false default.
            if (nml != null)
            {
                json.agentTypeID = nml.agentTypeID;
                json.cost = nml.costModifier;
                json.width = nml.width;
                json.startPoint = nml.startPoint;
                json.endPoint = nml.endPoint;
                json.bidirectional = nml.bidirectional;
                json.area = nml.area;
                json.positon = nml.gameObject.transform.position;
                json.rotation = nml.gameObject.transform.rotation;
            }

            return JsonUtility.ToJson(json);
        }

        /// <summary>
        /// Fields map back one to one, with cost going into costModifier and the start and end
        /// points into startPosition and endPosition. The transform is returned through the out
        /// parameters, for the caller to place the link.
        /// </summary>
        public static NavMeshLinkData FromJson(string jsonStr, out Vector3 position, out Quaternion rotation)
        {
            NavMeshLinkJson linkData = JsonUtility.FromJson<NavMeshLinkJson>(jsonStr);
            NavMeshLinkData nld = new NavMeshLinkData();
            nld.agentTypeID = linkData.agentTypeID;
            nld.costModifier = linkData.cost;
            nld.width = linkData.width;
            nld.startPosition = linkData.startPoint;
            nld.endPosition = linkData.endPoint;
            nld.bidirectional = linkData.bidirectional;
            nld.area = linkData.area;
            position = linkData.positon;
            rotation = linkData.rotation;
            return nld;
        }
    }
}
