/*
 * Memory strategy codes matched against a record value shifted right once.
 */
namespace Game.Asset {
  public class AssetMemoryMode {
    public const int FOREVER = 256 >> 5;
    public const int REFERENCE = 8 >> 1;
    public const int ONCEONLY = 4 >> 1;

  }
}
