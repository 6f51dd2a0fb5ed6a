// Stand-in for UnityEngine.Matrix4x4: here only a transform's world-to-local matrix, applied to points
namespace UnityEngine
{
    public struct Matrix4x4
    {
        internal Transform worldToLocal;

        public Vector3 MultiplyPoint(Vector3 point) => worldToLocal.InverseTransformPoint(point);
    }
}
