// Stand-in for Unity: the art and data assets the game loads, as plain named objects.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material()
        {
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public class TextAsset : Object
    {
        private byte[] content = new byte[0];

        internal TextAsset()
        {
        }

        internal TextAsset(string name, byte[] content)
        {
            nameValue = name;
            this.content = content;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(content, StartOfText(content), content.Length - StartOfText(content)); }
        }

        private static int StartOfText(byte[] data)
        {
            return data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }
}
