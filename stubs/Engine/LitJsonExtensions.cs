// Stand-in for the one LitJson member the game calls and the LitJson package lacks: JsonData.ValueAsInt().
namespace LitJson
{
    public static class JsonDataExtensions
    {
        public static int ValueAsInt(this JsonData data)
        {
            return (int)data;
        }
    }
}
