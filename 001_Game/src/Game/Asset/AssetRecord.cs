/*
 * Holds per-asset memory codes and dependency path lists, both keyed by path and filled by JSON
 * deserialization.
 */
using System.Collections.Generic;

namespace Game.Asset {
  public class AssetRecord {

    public readonly Dictionary<string, int> assetMemoryDict;
    public readonly Dictionary<string, List<string>> assetDependenceDict;

    public AssetRecord() {
      assetMemoryDict = new Dictionary<string, int>();
      assetDependenceDict = new Dictionary<string, List<string>>();
    }
  }
}
