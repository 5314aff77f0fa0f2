// Stand-in for the fingerprint service behind the native client (a Windows service that cannot be
// had here). It keeps the enrolled templates and the payloads of each user in memory, reads touches
// through the engine stand-in's sensor (TrueSuite.OAE), and answers requests from these.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TrueSuite.OAE;

namespace RenviNia.AFSSClientLib
{
    /// <summary>
    /// An enrolled finger: template bytes, user and finger.
    /// </summary>
    public class TemplateRecord
    {
        public byte[] m_Data;
        public byte[] m_UserID;
        public int m_nFinger;
        public uint m_unType;
    }

    /// <summary>
    /// A payload kept for a user, found by its client tag.
    /// </summary>
    public class PayloadRecord
    {
        public int m_nType;
        public byte m_Tag;
        public byte[] m_Data;
    }

    /// <summary>
    /// The service: one per process.
    /// </summary>
    internal class CAFSSService
    {
        internal const int SENSOR_ID = 1;
        internal const uint TEMPLATE_TYPE = 1;
        internal const int PAYLOAD_SPACE = 2048;

        private static readonly CAFSSService m_objService = new CAFSSService();
        internal readonly object m_objLock = new object();
        internal readonly List<TemplateRecord> m_lstTemplates = new List<TemplateRecord>();
        private readonly Dictionary<string, List<PayloadRecord>> m_mapPayloads = new Dictionary<string, List<PayloadRecord>>();
        internal string m_strOwnerPassPhrase = null;
        internal uint[] m_FARValues = null;
        internal byte m_CurrentFARIndex = 0;

        internal static CAFSSService GetInstance()
        {
            return m_objService;
        }

        internal static bool SameUser(byte[] a, byte[] b)
        {
            return a != null && b != null && a.SequenceEqual(b);
        }

        /// <summary>
        /// Waits for one touch; null when the wait was aborted.
        /// </summary>
        internal static byte[] Touch(bool bEnrollment)
        {
            IOAE engine = COAE.GetInstance();
            byte[] template;
            engine.BeginTransaction(bEnrollment);
            try
            {
                return engine.WaitForTouch(out template) == 1 ? template : null;
            }
            finally
            {
                engine.EndTransaction();
            }
        }

        /// <summary>
        /// The enrolled templates, of one user when userID is given.
        /// </summary>
        internal List<TemplateRecord> GetTemplates(byte[] userID)
        {
            lock (m_objLock)
            {
                return m_lstTemplates.Where(t => userID == null || SameUser(t.m_UserID, userID)).ToList();
            }
        }

        /// <summary>
        /// Stores templates, each replacing the one of the same user and finger.
        /// </summary>
        internal void StoreTemplates(IEnumerable<TemplateRecord> templates)
        {
            lock (m_objLock)
            {
                foreach (TemplateRecord template in templates)
                {
                    m_lstTemplates.RemoveAll(t => SameUser(t.m_UserID, template.m_UserID) && t.m_nFinger == template.m_nFinger);
                    m_lstTemplates.Add(template);
                }
            }
        }

        internal List<PayloadRecord> GetPayloads(byte[] userID)
        {
            lock (m_objLock)
            {
                string key = BitConverter.ToString(userID ?? new byte[0]);
                if (!m_mapPayloads.ContainsKey(key))
                {
                    m_mapPayloads[key] = new List<PayloadRecord>();
                }
                return m_mapPayloads[key];
            }
        }

        /// <summary>
        /// Each payload replaces the user's payload with the same tag; the user's payloads must fit
        /// in the space the sensor has for them.
        /// </summary>
        internal AT_RESULT UpdatePayloads(byte[] userID, List<PayloadRecord> payloads)
        {
            lock (m_objLock)
            {
                List<PayloadRecord> stored = GetPayloads(userID);
                List<PayloadRecord> updated = stored.Where(p => payloads == null || !payloads.Any(n => n.m_Tag == p.m_Tag)).Concat(payloads ?? new List<PayloadRecord>()).ToList();
                if (updated.Sum(p => p.m_Data.Length) > PAYLOAD_SPACE)
                {
                    return AT_RESULT.AT_RESULT_DATABASE_FULL;
                }
                stored.Clear();
                stored.AddRange(updated);
                return AT_RESULT.AT_RESULT_OK;
            }
        }

        /// <summary>
        /// Serializes templates behind a keyed hash of the backup pass phrase.
        /// </summary>
        internal static byte[] Backup(List<TemplateRecord> templates, string strBackupPassPhrase)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            foreach (TemplateRecord template in templates)
            {
                writer.Write(template.m_UserID.Length);
                writer.Write(template.m_UserID);
                writer.Write(template.m_nFinger);
                writer.Write(template.m_Data.Length);
                writer.Write(template.m_Data);
            }
            byte[] body = stream.ToArray();
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(strBackupPassPhrase ?? "")))
            {
                return hmac.ComputeHash(body).Concat(body).ToArray();
            }
        }

        /// <summary>
        /// Reads a backup; null when the pass phrase or the data do not match.
        /// </summary>
        internal static List<TemplateRecord> Restore(byte[] backup, string strBackupPassPhrase)
        {
            if (backup == null || backup.Length < 32)
            {
                return null;
            }
            byte[] body = backup.Skip(32).ToArray();
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(strBackupPassPhrase ?? "")))
            {
                if (!hmac.ComputeHash(body).SequenceEqual(backup.Take(32)))
                {
                    return null;
                }
            }
            List<TemplateRecord> templates = new List<TemplateRecord>();
            BinaryReader reader = new BinaryReader(new MemoryStream(body));
            while (reader.BaseStream.Position < body.Length)
            {
                TemplateRecord template = new TemplateRecord { m_UserID = reader.ReadBytes(reader.ReadInt32()), m_nFinger = reader.ReadInt32(), m_unType = TEMPLATE_TYPE };
                template.m_Data = reader.ReadBytes(reader.ReadInt32());
                templates.Add(template);
            }
            return templates;
        }

        /// <summary>
        /// An 8-bit device-independent bitmap of the touch: header, grey palette, 32 rows of 32
        /// pixels computed from the touched print.
        /// </summary>
        internal static byte[] MakeImage(byte[] template)
        {
            const int size = 32;
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(40); writer.Write(size); writer.Write(size); writer.Write((ushort)1); writer.Write((ushort)8);
            writer.Write(0); writer.Write(size * size); writer.Write(0); writer.Write(0); writer.Write(256); writer.Write(0);
            for (int i = 0; i < 256; i++)
            {
                writer.Write(new byte[] { (byte)i, (byte)i, (byte)i, 0 });
            }
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    writer.Write((byte)(template[x] ^ template[y] ^ (x * y)));
                }
            }
            return stream.ToArray();
        }
    }
}
