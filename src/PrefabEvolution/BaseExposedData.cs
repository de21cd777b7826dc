/*
 * A serializable class that carries one public integer, Id, and has no behaviour of its own.
 */
namespace PrefabEvolution
{
    [System.Serializable]
    public class BaseExposedData
    {
        public int Id;
    }
}
