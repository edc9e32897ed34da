/*
 * Tints a UI graphic's vertices with a vertical gradient, from bottomColor at the lowest vertex to
 * topColor at the highest. Both ModifyMesh overloads extract the vertex list, pass it through
 * ModifyVertices and rebuild the mesh from the result. The Mesh overload does this through
 * temporary VertexHelpers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds a gradient to the target Unity UI graphic.
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class UIGradient : BaseMeshEffect
{
#pragma warning disable 0649
	[SerializeField] private Color32 topColor = Color.white;
	[SerializeField] private Color32 bottomColor = Color.black ;
#pragma warning restore 0649

	protected UIGradient()
	{
	}

	public override void ModifyMesh(VertexHelper vertexHelper)
	{
		List<UIVertex> vertexList = new List<UIVertex> ();
		vertexHelper.GetUIVertexStream(vertexList);

		ModifyVertices(vertexList);

		// The helper is cleared before the tinted triangles are added back, so the geometry is not
		// doubled.
		vertexHelper.Clear();
		vertexHelper.AddUIVertexTriangleStream(vertexList);
	}

	public override void ModifyMesh (Mesh mesh)
	{
		if (!this.IsActive())
			return;
		
		List<UIVertex> vertexList = new List<UIVertex>();
		using (VertexHelper vertexHelper = new VertexHelper(mesh))
		{
			vertexHelper.GetUIVertexStream(vertexList);
		}

		ModifyVertices(vertexList);

		using (VertexHelper vertexHelper = new VertexHelper())
		{
			vertexHelper.AddUIVertexTriangleStream(vertexList);
			vertexHelper.FillMesh(mesh);
		}
	}

	private void ModifyVertices(List<UIVertex> vertexList)
	{
		int count = vertexList.Count;
		// An inactive component or an empty vertex list leaves the vertices untouched.
		if (!this.IsActive () || count == 0)
			return;

		float bottomY = vertexList [0].position.y;
		float topY = vertexList [0].position.y;

		for (int i = 1; i < count; i++)
		{
			float y = vertexList [i].position.y;

			// The first pass finds the vertical extent. else-if is enough, because a value cannot
			// rise above the maximum and fall below the minimum at once.
			if (y > topY)
			{
				topY = y;
			} else if (y < bottomY) {
				bottomY = y;
			}
		}

		float height = topY - bottomY;

		for (int i = 0; i < count; i++)
		{
			UIVertex vertex = vertexList[i];
			// Example: with bottom 0 and top 100, a vertex at y = 25 gets the colour a quarter of
			// the way from bottomColor to topColor.
			vertex.color = Color32.Lerp(bottomColor, topColor, (vertexList[i].position.y - bottomY) / height);
			vertexList[i] = vertex;
		}
	}
}
