/*
 * Draws an Image's sprite as a four-vertex shape whose corners are scaled by two values. SetValue
 * stores the values and marks the graphic dirty. On rebuild, OnFillVBO falls back to the normal
 * Image mesh when no sprite is set. Otherwise GenerateSprite emits four vertices whose positions
 * and UVs both come from the same corner formulas in GetXV and GetYV.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI
{
    public class PentagonUnitImage : Image
    {
        /// <summary>
        /// SetAllDirty forces a mesh and layout rebuild, so the new values show on the next canvas
        /// update.
        /// </summary>
        public void SetValue(float v0, float v1)
        {
            _v0 = v0;
            _v1 = v1;
            this.SetAllDirty();
        }
        protected override void OnFillVBO(List<UIVertex> vbo)
        {
            if(this.overrideSprite == null)
            {
                base.OnFillVBO(vbo);
                return;
            }
            GenerateSprite(vbo, base.preserveAspect);
        }

        protected void GenerateSprite(List<UIVertex> vbo, bool preserveAspect)
        {
            var temp = UIVertex.simpleVert;
            temp.color = this.color;

            Rect r = this.rectTransform.rect;
            Vector4 outer = new Vector4(r.xMin, r.yMin, r.xMax, r.yMax);
            Vector4 uvOuter = (this.overrideSprite != null) ? UnityEngine.Sprites.DataUtility.GetOuterUV(this.overrideSprite) : Vector4.zero;

            var xv = GetXV(outer);
            var yv = GetYV(outer);
            // The UVs use the same formulas on the sprite's outer UV rect, so the texture is
            // sampled in proportion to the shape.
            var xu = GetXV(uvOuter);
            var yu = GetYV(uvOuter);

            temp.position = new Vector3(xv.x, yv.x);
            temp.uv0 = new Vector2(xu.x, yu.x);
            vbo.Add(temp);

            temp.position = new Vector3(xv.y, yv.y);
            temp.uv0 = new Vector2(xu.y, yu.y);
            vbo.Add(temp);

            temp.position = new Vector3(xv.z, yv.z);
            temp.uv0 = new Vector2(xu.z, yu.z);
            vbo.Add(temp);

            temp.position = new Vector3(xv.w, yv.w);
            temp.uv0 = new Vector2(xu.w, yu.w);
            vbo.Add(temp);
        }

        /// <summary>
        /// Builds the corner x values for rect v (xMin, yMin, xMax, yMax). Two corners stay at xMin
        /// and two sit at xMin + width·cos18°·_v1. With v = (0,0,1,1) and _v1 = 1 that gives 0,
        /// 0.951, 0.951, 0.
        /// </summary>
        private Vector4 GetXV(Vector4 v)
        {
            var result = new Vector4();
            float height = v.w - v.y;
            float width = v.z - v.x;

            result.x = v.x; 
            result.y = v.x + width * COS_18_DEGREE * _v1;
            result.z =  v.x + width * COS_18_DEGREE * _v1;
            result.w = v.x;
            return result;
        }

        /// <summary>
        /// Builds the corner y values. The first two stay at yMin, the third rises by
        /// height·sin18°·_v1 and the fourth by height·_v0. With v = (0,0,1,1) and both values at 1
        /// that gives 0, 0, 0.309, 1.
        /// </summary>
        private Vector4 GetYV(Vector4 v)
        {
            var result = new Vector4();
            float height = v.w - v.y;
            float width = v.z - v.x;
            result.x = v.y;
            result.y = v.y;
            result.z = v.y + height * SIN_18_DEGREE * _v1; 
            result.w = v.y + height * _v0;
            return result;
        }

        /// <summary>
        /// These are the cosine and sine of π/10 (18°), about 0.951 and 0.309.
        /// </summary>
        private static float COS_18_DEGREE = Mathf.Cos(Mathf.PI / 10);
        private static float SIN_18_DEGREE = Mathf.Sin(Mathf.PI / 10);

        /// <summary>
        /// Both values default to 1, which gives the full unscaled shape until SetValue is called.
        /// </summary>
        private float _v0 = 1.0f;
        private float _v1 = 1.0f;
    }
}
