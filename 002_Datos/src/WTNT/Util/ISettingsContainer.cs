namespace Datos.WTNT.Util
{
    /// <summary>
    /// A store of named settings: read one with a default, write one.
    /// </summary>
    public interface ISettingsContainer
    {
        object GetSetting(string SettingName, object defaultValue);
        void SetSetting(string SettingName, object Value);
    }
}
