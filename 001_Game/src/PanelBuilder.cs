/*
 * On wake, scales its Canvas so the 1280x720 layout fits the screen, then builds the first child
 * from the JSON held by its MiniJsonBridge, using the Container builder.
 */
using LitJson;
using Game.UI.Bridge;
using Game.UI.Builder;
using UnityEngine;
using UnityEngine.UI;

public class PanelBuilder : MonoBehaviour
{
    private const string MINI_JSON_PATH = "GUI/Json/";

	public const int PANEL_WIDTH = 1280;
	public const int PANEL_HEIGHT = 720;
	
	protected void Awake()
	{
		var canvas = GetComponent<Canvas>();
		canvas.scaleFactor = CalculateCanvasScaleFactor();

		var str = this.name;
		var index = str.IndexOf("_");
		var fileName = str.Substring(index + 1, str.Length - index - 1);

		var controller = transform.GetChild(0).gameObject;
		var miniJson = controller.GetComponent<MiniJsonBridge>().json;
		var controllerNode = JsonMapper.ToObject(miniJson);
		var containerBuilder = ComponentBuilder.typeBuilderDict["Container"];
		containerBuilder.Build(controller, controllerNode, true);
	}

	private float CalculateCanvasScaleFactor()
	{
		var wFactor = (float)Screen.width / PANEL_WIDTH;
		var hFactor = (float)Screen.height / PANEL_HEIGHT;
		// The smaller factor wins so the whole panel fits: at 2400x1080, 1.875 and 1.5 give 1.5.
		return (wFactor < hFactor) ? wFactor : hFactor;
	}
}
