// Stand-in for Unity: TextMesh Pro text in the world.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
