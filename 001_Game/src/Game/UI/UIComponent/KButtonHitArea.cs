/*
 * Invisible graphic whose mesh is one fully transparent quad covering the RectTransform, so it
 * gives the button a raycast area without drawing anything visible.
 */
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
	public class KButtonHitArea : MaskableGraphic 
	{	
		protected override void OnFillVBO(List<UIVertex> vbo)
		{
			var l = new Vector2(0f, 0f);
			var u = new Vector2(1f, 1f);
			// Corners are in local space relative to the pivot: a 100x50 rect with pivot (0.5,
			// 0.5) gives l = (-50, -25) and u = (50, 25).
			l.x = l.x - rectTransform.pivot.x;
			l.y = l.y - rectTransform.pivot.y;
			u.x = u.x - rectTransform.pivot.x;
			u.y = u.y - rectTransform.pivot.y;
			l.x = l.x * rectTransform.rect.width;
			l.y = l.y * rectTransform.rect.height;
			u.x = u.x * rectTransform.rect.width;
			u.y = u.y * rectTransform.rect.height;
			
			vbo.Clear();
			UIVertex vert = UIVertex.simpleVert;

			vert.position = new Vector2(l.x, l.y);
			vert.color = new Color(0f, 0f, 0f, 0f);
			vbo.Add(vert);

			vert.position = new Vector2(l.x, u.y);
			vert.color = new Color(0f, 0f, 0f, 0f);
			vbo.Add(vert);

			vert.position = new Vector2(u.x, u.y);
			vert.color = new Color(0f, 0f, 0f, 0f);
			vbo.Add(vert);

			vert.position = new Vector2(u.x, l.y);
			vert.color = new Color(0f, 0f, 0f, 0f);
			vbo.Add(vert);
		}
	}
}
