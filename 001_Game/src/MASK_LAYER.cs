/// <summary>
/// Unity layer indices for the HUD, unit, 2D, NGUI and avatar layers. GetMaskLayers ORs 1 &lt;&lt;
/// index for each argument, so (9, 10) gives 512 | 1024 = 1536; no arguments gives 0.
/// </summary>
public class MASK_LAYER
{
    public static readonly int LAYER_MASK_HUD = 10;
    public static readonly int LAYER_MASK_UNIT = 9;
    public static readonly int LAYER_MASK_2D = 16;
    public static readonly int LAYER_NGUI = 20;
    public static readonly int LAYER_AVATAR = 12;

    public static int GetMaskLayers(params int[] args)
    {
        int outMask = 0;
        int currentLayerMask;
        for (int i = 0; i < args.Length; i++)
        {
            currentLayerMask = 1 << args[i];
            outMask |= currentLayerMask;
        }
        return outMask;
    }
}
