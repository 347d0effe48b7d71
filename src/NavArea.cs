using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area of the route graph. connections lists the neighbours A* may enter, and gates holds the
/// shared edge for each of them.
/// </summary>
public class NavArea : MonoBehaviour 
{
	Transform center;
	
	public Vector3 position
	{
		get{ return center.position; }
		// Assigning position does nothing.
		set{ }
	}
	
	/// <summary>
	/// Malha usada para visualizar a area no Editor
	/// </summary>
	[HideInInspector]
	public Mesh mesh;

	public Vector3[] vertices;
	public Int32 [] triangles;

	/// <summary>
	/// Arestas da Area
	/// </summary>
	public List<Edge> edges;
	
	/// <summary>
	/// Portais. Pontos em que duas areas se conectam
	/// </summary>
	public Dictionary<NavArea,Edge> gates;
	
	/// <summary>
	/// Conexões. Outras areas para as quais  é possível de navegar.
	/// </summary>
	public List<NavArea> connections;
	
	void Awake()
	{
		// position reads center, so any path search must come after Awake.
		center = transform;

		//Desativa visualização da malha em runtime
		renderer.enabled = false;
		
		//Pre calcular os portais.
		gates = new Dictionary<NavArea, Edge>();
		
		// Uses the neighbour's vertices and edges stored at edit time. A neighbour listed twice
		// makes Dictionary.Add throw.
		for(int i = 0; i < connections.Count; i++)
		{
			gates.Add(connections[i],PathFinding.CalculatePortal(this,connections[i]));			
		}
	}
	
	void  OnDrawGizmos()
	{
		//Desenha linha entre areas conectadas
		for(int i = 0; i < connections.Count; i++)
		{
			if (connections[i] != null)
			{
				Debug.DrawLine(transform.position, connections[i].transform.position, Color.green);
			}
		}

	}

	void Reset()
	{		
		//Captura a malha em edit time
		mesh = this.GetComponent<MeshFilter>().sharedMesh;
		// Vertices are stored in world space, so after the object moves they stay where they were
		// until Reset runs again.
		triangles = mesh.triangles;
		vertices = mesh.vertices;

		//Converte os vertices para coordenadas globais.
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = transform.TransformPoint(vertices[i]);
		}
		
		// Each triangle is three entries of triangles: i - 1, i and i + 1.
		for(int i = 1; i < triangles.Length; i += 3)
		{
			Edge e1 =  new Edge();
			e1.v1 = vertices[triangles[i+0]];
			e1.v2 = vertices[triangles[i+1]];
			e1.vector = (e1.v1 - e1.v2).normalized;
				
			Edge e2 =  new Edge();
			e2.v1 = vertices[triangles[i+0]];
			e2.v2 = vertices[triangles[i-1]];
			e2.vector = (e2.v1 - e2.v2).normalized;
				
			Edge e3 =  new Edge();
			e3.v1 = vertices[triangles[i+1]];
			e3.v2 = vertices[triangles[i-1]];
			e3.vector = (e3.v1 - e3.v2).normalized;
		
			edges.Add(e1);
			edges.Add(e2);
			edges.Add(e3);
		}
	}
}
