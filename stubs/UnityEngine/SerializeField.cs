// Stand-in for UnityEngine.SerializeField (Unity is not rebuilt here): a marker the editor reads.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }
}
