// Stand-in for the NavMeshLink component of Unity's NavMeshComponents package (not the engine; UnityEngine.AI).
// While enabled it adds its link at its transform's position and rotation.
namespace UnityEngine.AI
{
    public class NavMeshLink : MonoBehaviour
    {
        [SerializeField] int m_AgentTypeID;
        [SerializeField] Vector3 m_StartPoint = new Vector3(0f, 0f, -2.5f);
        [SerializeField] Vector3 m_EndPoint = new Vector3(0f, 0f, 2.5f);
        [SerializeField] float m_Width;
        [SerializeField] int m_CostModifier = -1;
        [SerializeField] bool m_Bidirectional = true;
        [SerializeField] int m_Area;

        [System.NonSerialized] NavMeshLinkInstance m_Instance;

        public int agentTypeID { get { return m_AgentTypeID; } set { m_AgentTypeID = value; } }
        public Vector3 startPoint { get { return m_StartPoint; } set { m_StartPoint = value; } }
        public Vector3 endPoint { get { return m_EndPoint; } set { m_EndPoint = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public int costModifier { get { return m_CostModifier; } set { m_CostModifier = value; } }
        public bool bidirectional { get { return m_Bidirectional; } set { m_Bidirectional = value; } }
        public int area { get { return m_Area; } set { m_Area = value; } }

        void OnEnable()
        {
            NavMeshLinkData link = new NavMeshLinkData
            {
                agentTypeID = m_AgentTypeID, startPosition = m_StartPoint, endPosition = m_EndPoint, width = m_Width,
                costModifier = m_CostModifier, bidirectional = m_Bidirectional, area = m_Area
            };
            // The link is added only once. Later moves or field changes leave it as it is, while
            // the package's component re-adds it through UpdateLink or, with autoUpdate, when its
            // transform moves.
            m_Instance = NavMesh.AddLink(link, transform.position, transform.rotation);
        }

        void OnDisable() { m_Instance.Remove(); }
    }
}
