using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class UIGradient : BaseMeshEffect {
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper helper) {
        // An empty mesh is skipped because the bounds below read the first vertex.
        if (!IsActive() || helper.currentVertCount == 0) {
            return;
        }

		List<UIVertex> vertList = new List<UIVertex>();
		helper.GetUIVertexStream (vertList);

		float bottomY = vertList [0].position.y;
		float topY = vertList [0].position.y;

		for (int i = 1; i < vertList.Count; i++) {
			float y = vertList [i].position.y;
			if (y > topY) {
				topY = y;
			} else if (y < bottomY) {
				bottomY = y;
			}
		}

		float uiElementHeight = topY - bottomY;

		// We want the gradient pattern to repeat if the element is larger than the current font size
		var text = GetComponent<Text> ();
		// Capping the height at the font size makes each line repeat the gradient; e.g. 60 units
		// of text at size 20 cycles three times.
		if (text != null && text.fontSize < uiElementHeight)
			uiElementHeight = text.fontSize;

		// A zero-height mesh has no gradient to spread, and dividing by its height would give NaN.
		if (uiElementHeight <= 0)
			return;

		UIVertex uiVertex = new UIVertex();
		for (int i = 0; i < helper.currentVertCount; i++)
		{
			helper.PopulateUIVertex(ref uiVertex, i);

			float uvY = (uiVertex.position.y - bottomY) / uiElementHeight;
			// PingPong runs 0 to 1 then back, so repeats alternate direction instead of jumping.
			uvY = Mathf.PingPong (uvY, 1); // make repeat pattern
			uiVertex.color = Color32.Lerp(bottomColor, topColor, uvY);

			helper.SetUIVertex( uiVertex, i );
		}

    }


}
