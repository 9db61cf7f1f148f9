// Part of the stand-in for DOTween: the Ease values and their curves (Penner's equations, written from their formulas).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash
    }

    internal static class Easing
    {
        private const float PI = MathF.PI;
        private const int Flashes = 2;        // an even count of flashes ends on the start value

        // Maps the elapsed fraction t (0..1) to the value fraction. Each family from InSine to InBounce comes as
        // In, Out, InOut: Out(t) = 1 - In(1 - t), InOut is In on the first half and Out on the second.
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;    // the default ease
            if (ease == Ease.Linear) return t;
            if (ease >= Ease.Flash)
            {
                // To the end and back, Flashes strokes in all: linear strokes (Flash) or accelerating ones (InFlash).
                float x = t * Flashes;
                int stroke = Math.Min((int)x, Flashes - 1);
                float f = x - stroke;
                if (ease == Ease.InFlash) f *= f;
                return (stroke & 1) == 0 ? f : 1f - f;
            }
            int family = (ease - Ease.InSine) / 3, kind = (ease - Ease.InSine) % 3;
            if (kind == 0) return In(family, t, false);
            if (kind == 1) return 1f - In(family, 1f - t, false);
            return t < 0.5f ? In(family, 2f * t, true) / 2f : 1f - In(family, 2f - 2f * t, true) / 2f;
        }

        private static float In(int family, float t, bool inOut)
        {
            switch (family)
            {
                case 0: return 1f - MathF.Cos(t * PI / 2f);                 // Sine
                case 1: case 2: case 3: case 4: return MathF.Pow(t, family + 1);  // Quad, Cubic, Quart, Quint
                case 5: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);  // Expo
                case 6: return 1f - MathF.Sqrt(Math.Max(0f, 1f - t * t));    // Circ
                case 7:                                                        // Elastic, amplitude 1
                {
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    float period = inOut ? 0.45f : 0.3f;
                    return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((t - 1f - period / 4f) * 2f * PI / period);
                }
                case 8:                                                        // Back
                {
                    float s = inOut ? 1.70158f * 1.525f : 1.70158f;
                    return t * t * ((s + 1f) * t - s);
                }
                default: return 1f - Bounce(1f - t);                          // Bounce
            }
        }

        private static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
