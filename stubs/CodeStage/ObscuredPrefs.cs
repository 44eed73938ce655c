// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs, written for this project from the game's calls;
// not the toolkit's source. Values go to PlayerPrefs under "ObscuredPrefs:<key>", each with the type
// and the device id it was written with (base64-wrapped). With lockToDevice set, reading a value
// written under another device id reports onPossibleForeignSavesDetected (once); Strict also hides it.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel { None, Soft, Strict }

        public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;
        public static Action onPossibleForeignSavesDetected;
        static string deviceId;
        static bool foreignSavesReported;

        static ObscuredPrefs() { Engine.OnReset += () => { deviceId = null; foreignSavesReported = false; lockToDevice = DeviceLockLevel.None; onPossibleForeignSavesDetected = null; }; }

        /// <summary>The id saves are locked to: SystemInfo.deviceUniqueIdentifier unless set.</summary>
        public static string DeviceId
        {
            get { return deviceId ?? (deviceId = SystemInfo.deviceUniqueIdentifier); }
            set { deviceId = value; }
        }

        public static void ForceLockToDeviceInit() { if (lockToDevice != DeviceLockLevel.None) { var id = DeviceId; } }

        static string PrefsKey(string key) { return "ObscuredPrefs:" + key; }

        static void Write(string key, char type, string value)
        {
            var id = lockToDevice == DeviceLockLevel.None ? "" : DeviceId;
            var raw = type + "|" + id + "|" + value;
            PlayerPrefs.SetString(PrefsKey(key), Convert.ToBase64String(Encoding.UTF8.GetBytes(raw)));
        }

        static string Read(string key, char type)
        {
            var stored = PlayerPrefs.GetString(PrefsKey(key), null);
            if (stored == null) return null;
            string raw;
            try { raw = Encoding.UTF8.GetString(Convert.FromBase64String(stored)); }
            catch (FormatException) { return null; }
            var parts = raw.Split(new[] { '|' }, 3);
            if (parts.Length != 3 || parts[0] != type.ToString()) return null;
            if (lockToDevice != DeviceLockLevel.None && parts[1] != DeviceId)
            {
                if (!foreignSavesReported)
                {
                    foreignSavesReported = true;
                    onPossibleForeignSavesDetected?.Invoke();
                }
                if (lockToDevice == DeviceLockLevel.Strict) return null;
            }
            return parts[2];
        }

        public static void SetInt(string key, int value) { Write(key, 'i', value.ToString()); }
        public static int GetInt(string key, int defaultValue) { var v = Read(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static void SetBool(string key, bool value) { Write(key, 'b', value ? "1" : "0"); }
        public static bool GetBool(string key, bool defaultValue) { var v = Read(key, 'b'); return v == null ? defaultValue : v == "1"; }
        public static void SetString(string key, string value) { Write(key, 's', value); }
        public static string GetString(string key, string defaultValue) { return Read(key, 's') ?? defaultValue; }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
