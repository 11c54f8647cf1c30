// Stand-in for the remote-config (CMS) module. Its backend address cannot be reached here: the
// setting REMOTE_CONFIG_PATH names a local folder holding <ServiceIdentifier>.json for each service;
// Start reads each file and hands the service its JSON object. Without the setting or the file the
// service keeps its defaults.
using System;
using System.Collections.Generic;
using System.IO;
using Hive.Json;
using UnityEngine;

namespace Hive.Cms
{
    public abstract class CustomConfigCmsService
    {
        public abstract string ServiceIdentifier { get; }

        protected abstract void FillProperties(JsonObject data);

        internal void Fill(JsonObject data)
        {
            FillProperties(data);
        }
    }

    public class HiveCmsConfig
    {
        private readonly List<CustomConfigCmsService> _services = new List<CustomConfigCmsService>();

        public string BackendUrl { get; private set; }

        internal IEnumerable<CustomConfigCmsService> Services
        {
            get { return _services; }
        }

        public HiveCmsConfig UseLegacyAzureStorageBackend(string url)
        {
            BackendUrl = url;
            return this;
        }

        public HiveCmsConfig AddService(CustomConfigCmsService service)
        {
            _services.Add(service);
            return this;
        }
    }

    public class HiveCms
    {
        private static HiveCms _instance;

        public static HiveCms Instance
        {
            get { return _instance ?? (_instance = new HiveCms()); }
        }

        /// <summary>
        /// Fills every service from its file at once (synchronously).
        /// </summary>
        public void Start(HiveCmsConfig config)
        {
            string folder = Environment.GetEnvironmentVariable("REMOTE_CONFIG_PATH");
            if (string.IsNullOrEmpty(folder))
            {
                Debug.Log("Cms: backend " + config.BackendUrl + " unreachable (REMOTE_CONFIG_PATH is not set): services keep their defaults");
                return;
            }
            foreach (CustomConfigCmsService service in config.Services)
            {
                string file = Path.Combine(folder, service.ServiceIdentifier + ".json");
                JsonObject data = null;
                try
                {
                    if (File.Exists(file))
                        data = JsonNode.ParseJsonString(File.ReadAllText(file)) as JsonObject;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Cms: cannot read " + file + ": " + e.Message);
                }
                if (data == null)
                {
                    Debug.Log("Cms: no config object in " + file + ": " + service.ServiceIdentifier + " keeps its defaults");
                    continue;
                }
                service.Fill(data);
                Debug.Log("Cms: " + service.ServiceIdentifier + " filled from " + file);
            }
        }
    }
}
