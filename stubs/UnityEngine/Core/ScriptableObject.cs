// Stand-in for the Unity engine: ScriptableObject (data assets) and TextAsset (text files in Resources).
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Makes an instance and sends it Awake and OnEnable, as Unity does.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Cloner.CreateInstance(type);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        string m_Text;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    m_Text = new UTF8Encoding(false).GetString(m_Bytes);
                    if (m_Text.Length > 0 && m_Text[0] == '\uFEFF')
                    {
                        m_Text = m_Text.Substring(1);
                    }
                }
                return m_Text;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
