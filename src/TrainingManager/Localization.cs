/*
 * Looks up texts by key from a JSON file read once at construction, and holds one configuration
 * value.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services {
  public interface ILocalizationService {
    string Get(string key);
  }

  public class LocalizationService : ILocalizationService {
    private readonly Dictionary<string, string> texts;

    public LocalizationService(string file) {
      texts = JsonUtility.FromJson<Dictionary<string, string>>(File.ReadAllText(file));
    }

    public string Get(string key) {
      // An unknown key throws KeyNotFoundException through the dictionary indexer.
      return texts[key];
    }
  }
}

namespace TellaDor.Configuration {
  public interface IConfiguration {
    string TMBaseProduct { get; }
  }

  public class JsonConfiguration : IConfiguration {
    public string TMBaseProduct { get; set; }
  }
}
