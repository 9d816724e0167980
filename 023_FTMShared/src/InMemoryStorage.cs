using System.Configuration;
using System.Collections.Generic;

namespace FTM.Shared
{
    /// <summary>
    /// Represents an in-memory storage collection for working with settings.
    /// </summary>
    internal class InMemoryStorage
    {
        #region Methods

        /// <summary>
        /// Reads settings from the in-memory collection.
        /// </summary>
        internal SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            // A little trick to create a lookup key for our in-memory storage
            string section = GetSectionName(context);

            // Values are only stored in a single level (no deep storage),
            // so all I have to do is read a single dictionary
            // representing data for the given section (groupName/settingsKey combo)
            Dictionary<string, object> sectionRead = GetSectionRead(_userSettings, section);

            foreach (SettingsProperty property in properties)
            {
                string name = property.Name;

                SettingsPropertyValue value = new SettingsPropertyValue(property);
                // Only user-scoped settings are looked up in storage. Any other setting always
                // gets its default, even if a value was written for it. A null sectionRead means
                // nothing was ever written to this section.
                Dictionary<string, object> sectionToLook = (IsUserSetting(property) ? sectionRead : null);
                // Type.GetType with a name that has no assembly part resolves only types from the
                // calling assembly or mscorlib. When it returns null, only SerializedValue is set
                // below.
                // ChangeType cannot make an enum or a type that is not IConvertible from text; those
                // are left to SettingsPropertyValue, which deserializes SerializedValue itself.
                System.Type propType = System.Type.GetType(property.PropertyType.FullName);
                if (propType != null && (propType.IsEnum || !typeof(System.IConvertible).IsAssignableFrom(propType)))
                    propType = null;
                // If the value is not in storage, the default value for the property is used.
                if ((sectionToLook != null && sectionToLook.TryGetValue(name, out object valueToSet)))
                {
                    value.SerializedValue = valueToSet;
                    if (propType != null)
                        value.PropertyValue = System.Convert.ChangeType(value.SerializedValue, propType);
                }
                else
                {
                    if (property.DefaultValue != null)
                    {
                        value.SerializedValue = property.DefaultValue;
                        if (propType != null)
                            value.PropertyValue = System.Convert.ChangeType(value.SerializedValue, propType);
                    }
                    else
                    {
                        // With no stored value and no default, a string setting reads as empty and
                        // any other as its type's default.
                        value.SerializedValue = string.Empty;
                        value.PropertyValue = property.PropertyType == typeof(string) ? (object)string.Empty
                            : property.PropertyType.IsValueType ? System.Activator.CreateInstance(property.PropertyType) : null;
                    }
                }

                // Set the IsDirty to false because we've grabbed a fresh value here and want to use it.
                value.IsDirty = false;
                values.Add(value);
            }

            return values;
        }

        /// <summary>
        /// Writes settings to the in-memory collection.
        /// </summary>
        internal void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            // A little trick to create a lookup key for our in-memory storage
            string section = GetSectionName(context);

            // Values are only stored in a single level (no deep storage),
            // so all I have to do is write to a single dictionary
            // representing data for the given section (groupName/settingsKey combo)
            foreach (SettingsPropertyValue value in values)
            {
                // Unchanged values are skipped so they never overwrite what is already stored.
                if (!value.IsDirty)
                    continue;

                SettingsProperty setting = value.Property;

                // The section dictionary is created only when a dirty value is present, so reads
                // of a never-written section find nothing.
                Dictionary<string, object> section2 = GetSectionWrite(_userSettings, section);
                // Last write wins. The serialized form is stored, and reads convert it back with
                // ChangeType.
                section2[setting.Name] = value.SerializedValue;
            }
        }

        /// <summary>
        /// Returns if the setting is a user setting by checking its attributes.
        /// </summary>
        /// <returns>True if it is a user setting</returns>
        private bool IsUserSetting(SettingsProperty setting)
        {
            bool isUserSetting = (setting.Attributes[typeof(UserScopedSettingAttribute)] is UserScopedSettingAttribute);

            bool _ = (setting.Attributes[typeof(ApplicationScopedSettingAttribute)] is ApplicationScopedSettingAttribute);

            return isUserSetting;
        }

        /// <summary>
        /// Helper function.
        /// </summary>
        private string GetSectionName(SettingsContext context)
        {
            // The SettingsContext contains extra data beyond the settings.
            // Namely the group name and the settings key.
            // In our application settings config, you may have many different
            // sections with different settings in them.
            // Since I just have one in-memory storage for all my settings collections
            // I have to use a little trick to say "Give me the collection of properties
            // for groupName/settingKey".
            // This allows setting a value in one section without touching others.
            string group = (string)context["GroupName"];
            string key = (string)context["SettingsKey"];
            string grandKey;
            // For example, group "G" with key "K" gives "G.K". Group "G" with an empty key gives
            // "G", and an empty group with key "K" gives "K".
            if (string.IsNullOrEmpty(group))
            {
                grandKey = key;
            }
            else if (string.IsNullOrEmpty(key))
            {
                grandKey = group;
            }
            else
            {
                grandKey = group + "." + key;
            }
            // If the group is empty and the key is null, the lookup key becomes the literal
            // "null".
            return grandKey ?? "null";
        }

        private Dictionary<string, object> GetSectionRead(Dictionary<string, Dictionary<string, object>> settings, string section)
        {
            if (settings.TryGetValue(section, out Dictionary<string, object> result))
            {
                return result;
            }

            return null;
        }

        private Dictionary<string, object> GetSectionWrite(Dictionary<string, Dictionary<string, object>> settings, string section)
        {
            // A null entry stored under the section is replaced, the same as a missing one.
            if (!settings.TryGetValue(section, out Dictionary<string, object> existing) || existing == null)
            {
                settings[section] = new Dictionary<string, object>();
            }

            return settings[section];
        }

        #endregion

        #region Properties
        /// <summary>
        /// Manages settings per app user.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, object>> _userSettings = new Dictionary<string, Dictionary<string, object>>();
        #endregion
    }
}
