/*
 * Stores a PDF file's bytes and password as a serialized Unity asset; Load keeps the given array
 * reference rather than a copy.
 */
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFAsset : ScriptableObject
    {
        [SerializeField]
        public byte[] m_FileContent;

        [SerializeField]
        public string m_Password;

        public void Load(byte[] fileContent)
        {
            m_FileContent = fileContent;
        }

        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }
    }
}
