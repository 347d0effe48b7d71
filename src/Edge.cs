using UnityEngine;

/// <summary>
/// Classe que modela uma aresta do grafo.
/// </summary>
[System.Serializable]
public class Edge 
{    
	/// <summary>
	/// Vertices da aresta.
	/// </summary>
	public Vector3 v1;
	public Vector3 v2;
	
	/// <summary>
	/// V2-V1, Vetor direcional da aresta
	/// </summary>
	public Vector3 vector;
	
	/// <summary>
	/// Metodo  que retorna o ponto médio
	/// </summary>
	public Vector3 midPoint
	{
		// The average of the two ends. For example, (0,0,0) and (2,0,4) give (1,0,2).
		get{ return (v2+v1)/2;}
	}
}
