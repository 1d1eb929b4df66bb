// Stand-in for the Unity engine: the player's application state, the console log, JSON and the script attributes.
// JsonUtility hands its work on to Newtonsoft.Json, with public fields only, as Unity's serializer does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        WebGLPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string streamingAssetsPath;

        public static bool quitCalled { get; private set; }

        /// <summary>
        /// Only records the call; Unity's Application.Quit ends the running player.
        /// </summary>
        public static void Quit()
        {
            quitCalled = true;
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer;
            streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            quitCalled = false;
        }

        static Application()
        {
            Reset();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new PublicFieldsResolver() };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private class PublicFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Public fields only: unlike Unity's JsonUtility, private fields marked
                // SerializeField are neither written nor read here.
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public)
                    .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)))
                    .Cast<MemberInfo>()
                    .ToList();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
