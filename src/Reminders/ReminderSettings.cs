using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The reminders' and popups' settings, kept in an XML file that the companion program may
    /// change too: read again on every request, saved on every change.
    /// </summary>
    public class ReminderSettings
    {
        public static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ReminderSystem", "ReminderSettings.xml");

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ReminderSettings));

        private static ReminderSettings current;

        public static ReminderSettings Current
        {
            get { return current ?? (current = Load()); }
        }

        public static void ReloadCurrent()
        {
            current = Load();
        }

        /// <summary>
        /// A missing or unreadable file gives the defaults: every kind enabled, never shown.
        /// </summary>
        private static ReminderSettings Load()
        {
            try
            {
                using (FileStream stream = File.OpenRead(FilePath))
                {
                    return (ReminderSettings)serializer.Deserialize(stream);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                return new ReminderSettings();
            }
        }

        public List<ReminderSettingsForType> TypedSettings { get; set; } = new List<ReminderSettingsForType>();

        public PopupsSettings PopupsSettings { get; set; } = new PopupsSettings();

        /// <summary>
        /// Null when the kind has no entry yet.
        /// </summary>
        public ReminderSettingsForType GetSettingsForType(ReminderType type)
        {
            return TypedSettings.Find(s => s.CurrentType == type);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (FileStream stream = File.Create(FilePath))
            {
                serializer.Serialize(stream, this);
            }
        }
    }

    public class ReminderSettingsForType
    {
        public ReminderType CurrentType { get; set; }
        public bool IsDisabledByUser { get; set; }
        public DateTime? LastTimeShown { get; set; }
    }

    public class PopupsSettings
    {
        public bool IsDisabledByUser { get; set; }
        public DateTime? LastTimeShown { get; set; }
        public PopupType LastShownPopup { get; set; }
    }
}
