/*
 * Base component for asset assemblers; GetVector2 parses an "x,y" token as two integers, so "4,8"
 * gives (4, 8).
 */
using UnityEngine;

namespace Game.Asset
{
	public class AssetAssembler : MonoBehaviour 
	{
		protected Vector2 GetVector2( string token )
		{
			string[] numbers = token.Split(new char[]{ ',' });
			return new Vector2( System.Convert.ToInt32(numbers[0]), System.Convert.ToInt32(numbers[1]) );
		}
	}
}
