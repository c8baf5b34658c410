/*
 * Stores a 2D graph of nodes and undirected edges as Unity-serializable data. A node's id is its
 * index in nodes, and both the edges and each node's neighbor list refer to nodes by that id.
 * AddNode assigns the id from the list count. RemoveNode shifts every higher id down by one so all
 * three lists stay consistent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Edge
{
    /// <summary>
    /// -1 marks an unset endpoint; otherwise this is an index into Shape.nodes.
    /// </summary>
    public int node1 = -1;
    public int node2 = -1;

    public Edge(int n1, int n2)
    {
        node1 = n1;
        node2 = n2;
    }
}

[Serializable]
public class Node
{
    public Vector2 position;
    public int id = -1;
    /// <summary>
    /// AddEdge writes to both nodes' lists, so each edge appears as a neighbor entry on each of its
    /// two ends.
    /// </summary>
    public List<int> neighbors = new List<int>();
}

[Serializable]
public class Shape
{
    public List<Node> nodes = new List<Node>();
    public List<Edge> edges = new List<Edge>();

    public Node AddNode(Vector2 localPos)
    {
        Node node = new Node();
        node.position = localPos;
        nodes.Add(node);
        // The id is the index just taken, so the third node added gets id 2.
        node.id = nodes.Count - 1;
        return node;
    }

    public void AddEdge(Node node1, Node node2)
    {
        // Only node1's neighbors are checked, but AddEdge fills both lists, so AddEdge(B, A) after
        // AddEdge(A, B) is also rejected as a duplicate.
        if (node1.neighbors.Contains(node2.id))
        {
            //edge already exists
            return;
        }

        node1.neighbors.Add(node2.id);
        node2.neighbors.Add(node1.id);
        edges.Add(new Edge(node1.id, node2.id));
    }

    public bool HasEdge(Node node1, Node node2)
    {
        return node1.neighbors.Contains(node2.id);
    }

    public bool HasNode(Vector2 localPos)
    {
        foreach (var node in nodes)
        {
            if ((node.position - localPos).sqrMagnitude < float.Epsilon)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An id above the removed one moves down by one. Removing id 2 turns 3 into 2 and leaves 0 and
    /// 1 unchanged.
    /// </summary>
    private int UpdateNodeId(int nodeId, int removedId)
    {
        if (nodeId > removedId)
            return nodeId - 1;
        return nodeId;
    }

    private void UpdateEdgeId(Edge edge, int removedId)
    {
        edge.node1 = UpdateNodeId(edge.node1, removedId);
        edge.node2 = UpdateNodeId(edge.node2, removedId);
    }

    public void RemoveNode(Node removedNode)
    {
        nodes.Remove(removedNode);
        foreach (var node in nodes)
        {
            node.id = UpdateNodeId(node.id, removedNode.id);
            // The removed id must be dropped before shifting. Otherwise a neighbor with id
            // removedId + 1 would first become removedId and then be deleted by mistake.
            node.neighbors.Remove(removedNode.id);
            for (int i = 0; i < node.neighbors.Count; i++)
            {
                node.neighbors[i] = UpdateNodeId(node.neighbors[i], removedNode.id);
            }
        }

        // The loop runs backwards so RemoveAt does not skip the next edge. Edge ids are compared
        // before they are shifted, so they still match removedNode.id.
        for (int i = edges.Count - 1; i >= 0; i--)
        {
            var edge = edges[i];
            if (edge.node1 == removedNode.id || edge.node2 == removedNode.id)
            {
                edges.RemoveAt(i);
            }
            else
                UpdateEdgeId(edge, removedNode.id);
        }
    }

    public void Smooth(float amount)
    {
    }


    public void Serialize()
    {
    }
    
    public void CreateEdgesFromNodeData()
    {
    }

    /// <summary>
    /// Each node moves by the same local offset and ids are untouched, so the edges stay valid.
    /// </summary>
    public void ApplyOffset(Vector2 localOffset)
    {
        foreach (var node in nodes)
        {
            node.position += localOffset;
        }
    }
}
