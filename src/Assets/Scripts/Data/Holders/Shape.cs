/*
 * Serializable form of a node-and-edge shape, plus its transform and movement settings. SetShape
 * flattens a Shape into parallel lists, and GetShape rebuilds a new Shape from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShapeData
{
	public Pos2 localPos;
	public float rotation;
	public float scale;
	public bool nonFlammable;
	public bool generatorFlame;
	public bool secondaryLine;

	public MovementData movementData;

	public int id = -1;

	/// <summary>
	/// The node lists are index-aligned: entry i of nodesId, nodesPosX and nodesPosY together
	/// describe one node, and the two edge lists pair up the same way.
	/// </summary>
	public List<int> nodesId = new List<int>();

	public List<float> nodesPosX = new List<float>();

	public List<float> nodesPosY = new List<float>();

	public List<int> edgesNode1 = new List<int>();

	public List<int> edgesNode2 = new List<int>();

	/// <summary>
	/// Appends rather than replaces, so calling it on data that is already filled adds the shape's
	/// nodes and edges after the existing ones.
	/// </summary>
	public void SetShape(Shape shape)
	{
		for (int i = 0; i < shape.nodes.Count; i++)
		{
			nodesId.Add(shape.nodes[i].id);
			nodesPosX.Add(shape.nodes[i].position.x);
			nodesPosY.Add(shape.nodes[i].position.y);
		}

		for (int i = 0; i < shape.edges.Count; i++)
		{
			edgesNode1.Add(shape.edges[i].node1);
			edgesNode2.Add(shape.edges[i].node2);
		}
	}

	public Shape GetShape()
	{
		Shape shape = new Shape();
		for (int i = 0; i < nodesId.Count; i++)
		{
			shape.nodes.Add(new Node
			{
				id = nodesId[i],
				position = new Vector2(nodesPosX[i], nodesPosY[i])
			});
		}

		for (int i = 0; i < edgesNode1.Count; i++)
		{
			shape.edges.Add(new Edge(edgesNode1[i], edgesNode2[i]));
		}
		return shape;
	}
}

[Serializable]
public class MovementData
{
	public enum MovementType { None, PingPong, Scale }

	public MovementType movementType;
	public float time;
	public float distance;
	public float angle;
	public float endScale;
}
