using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over NavAreas, scored by XZ distance. Its state is static, so each Find replaces the lists of
/// the previous call, and calls must not overlap.
/// </summary>
public class PathFinding
{  	
	/// <summary>
	/// Lista de Nodos no limiar para visita 
	/// </summary>
	static List<NavArea> openList;
	
	/// <summary>
	/// Lista de Nodos já visitados
	/// </summary>
	static List<NavArea> closedList;
	
	/// <summary>
	/// Lista de gScores
	/// </summary>
	static Dictionary<NavArea, float> gScore;
	
	/// <summary>
	/// Lista de hScores
	/// </summary>
	static Dictionary<NavArea, float> hScore;
	
	/// <summary>
	/// Lista de fScores
	/// </summary>
	static Dictionary<NavArea, float> fScore;
	
	/// <summary>
	/// Parents
	/// </summary>
	static Dictionary<NavArea, NavArea> parents;
	
	static List<Edge> paralellEdges;
	
	/// <summary>
	/// A* Path Finding Algorithm. 
	/// p_start NavArea de inicio. p_end Destino. Retorna uma lista de Navigation_Areas a ser percorrida ou null se não encontrar.
	/// </summary>
	public static List<NavArea> Find(NavArea p_start, NavArea p_end)
	{
		// Also returns null when the open list runs out without reaching p_end.
		if(p_start == null || p_end == null)
		{
			return null;
		}
		
		closedList = new List<NavArea>();
		openList = new List<NavArea>();
		
		gScore = new Dictionary<NavArea, float>();
		fScore = new Dictionary<NavArea, float>();
		hScore = new Dictionary<NavArea, float>();
		
		parents = new Dictionary<NavArea, NavArea>();
		
		openList.Add(p_start);
	
		gScore[p_start] = 0;
		hScore[p_start] = XMath.XZDistance(p_start.position, p_end.position);
		
		fScore[p_start] = gScore[p_start] + hScore[p_start];
		
		while(openList.Count > 0)
		{
			//Encontra o Menor FScore
			NavArea lowInOpen = p_start;
			
			// Linear scan for the lowest fScore. On a tie, the entry that comes first in openList
			// wins.
			float low = Mathf.Infinity;
			
			for(int i = 0; i < openList.Count; i++)
			{
				if(fScore[openList[i]] < low)
				{
					lowInOpen = openList[i];
					low = fScore[openList[i]];
				}
			}

			//Se a area pre selecionada é o destino
			if(lowInOpen == p_end) 
			{
				//Encontramos o destino
				return ReconstructPath(p_end);
			}
			
			//Não encontramos o caminho ainda
			
			//Remove da lista das areas a serem visitadas
			openList.Remove(lowInOpen);
			
			//E coloca na as areas visitadas
			closedList.Add(lowInOpen);
			
			//Faz um looping em todas as conexões das areas pré selecionadas
			for(int j = 0; j < lowInOpen.connections.Count; j++)
			{
				// Areas in closedList are never reopened, even if a cheaper route reaches them
				// later.
				var connection = lowInOpen.connections[j];
				
				//Se já temos registro do Score dessa area
				if(closedList.Contains(connection))
				{
					//Apenas ignora de calcular novamente
					continue;
				}
				
				//Calcula a distancia percorrida até a conexão
				float tGScore = gScore[lowInOpen] + XMath.XZDistance(lowInOpen.position, connection.position);
				
				bool tGScoreIsBest = false;
				
				//Se não descobrimos essa area ainda
				if(!openList.Contains(connection))
				{
					// A newly found area always takes this score. An area already in openList only
					// takes it when it is lower.
					openList.Add(connection);
					tGScoreIsBest = true;
				}
				else if(tGScore<gScore[connection])
				{
					tGScoreIsBest = true;
				}
				else
				{
					tGScoreIsBest = false;
				}
				
				//Se encontramos algo
				if(tGScoreIsBest)
				{
					//Calcula as scores para conexão
					parents[connection] = lowInOpen;
					gScore[connection] = tGScore;
					hScore[connection] = XMath.XZDistance(p_end.position, connection.position);
					fScore[connection] = gScore[connection] + hScore[connection];
				}
			}
		}
		
		//Retorna nulo
		return null;
	}
	
	/// <summary>
	/// Reconstroi o caminho percorrido pelo pathfinding
	/// </summary>
	static List<NavArea> ReconstructPath(NavArea p_end)
	{
		// Walks parents back from p_end and drops the start, which has no parent. The path runs
		// from p_end toward the start, without the start: start A, then B, then end C gives [C,
		// B]. If p_start is p_end the list is empty.
		List<NavArea> path = new List<NavArea>();
		
		NavArea currentNode = p_end;
		
		while(true)
		{
			path.Add(currentNode);
			
			if(parents.ContainsKey(currentNode))
			{
				currentNode = parents[currentNode];
			}
			else
			{
				break;
			}
		}
		
		// Remove takes the first equal entry. Areas in a path are distinct, so that is the start,
		// the last item.
		path.Remove(path[path.Count - 1]);
		
		return path;
	}
	
	/// <summary>
	/// Calcula a aresta de passagem entre as NavAreas. (Só funciona se a passagem for a aresta em comum entre as 2 NavAreas).
	/// </summary>
	public static Edge CalculatePortal(NavArea n1, NavArea n2)
	{
		// Collects the vertices of each area that lie on an edge of the other area. The first two
		// points found become the gate, and n1's vertices are checked first.
		Vector3 v, vv1, vv2;

		//Temporario
		List<Vector3> points =new List<Vector3>();
		
		//Calculo ineficiente, mas funciona :D
		for (int i = 0; i < n1.vertices.Length; i++)
		{
			v = n1.vertices[i];
		
			//Testar todos os vertices
			for(int j = 0; j <  n2.edges.Count; j++)
			{
				//Calcula duas direções para verificar se o vertice tocou em um ponto de alguma edge de n2
				var edge = n2.edges[j];
				
				// A point between the ends sees them in nearly opposite directions, so the dot
				// product nears -1. For example, v at (1,0,0) on edge (0,0,0)-(2,0,0) gives
				// exactly -1.
				vv1 = (v - edge.v1).normalized;
				vv2 = (v - edge.v2).normalized;
				
				float v1d = Mathf.Abs((v-edge.v1).magnitude);
				float v2d = Mathf.Abs((v-edge.v2).magnitude);
				
				//Quando o dot product é praticamente -1, quer dizer que o ponto tocou em algum vertice da edge(Aresta) de n2 (Pequeno Erro de precisão = -0.99f).
				//As comparações seguintes servem para impedir arestas curtissimas que se uniram por algum erro.
				if(Vector3.Dot(vv1,vv2) < -.99f || v1d<0.1f || v2d<0.1f)
				{
					//Se tiver o vertice salvo ainda, desconsiderar.
					if(!points.Contains(v))
						points.Add(v);
				}
			}
		}
		
		for (int i = 0; i < n2.vertices.Length; i++)
		{
			v = n2.vertices[i];
			
			//Testar todos os vertices
			for(int j = 0; j <  n1.edges.Count; j++)
			{
				//Calcula duas direções para verificar se o vertice tocou em um ponto de alguma edge de n1
				//Caso contrario quer dizer que o ponto não pertence a areas uma da outra, tecnicamente falando deixo de tocar em alguma aresta
				//que ele pertencia
				Edge edge = n1.edges[j];
				
				vv1 = (v - edge.v1).normalized;
				vv2 = (v - edge.v2).normalized;
				
				float v1d = Mathf.Abs((v-edge.v1).magnitude);
				float v2d = Mathf.Abs((v-edge.v2).magnitude);
				
				//Quando o dot product é praticamente -1, quer dizer que o ponto tocou em algum vertice da edge(Aresta) de n1 (Pequeno Erro de precisão = -0.99f).
				//As comparações seguintes servem para impedir arestas curtissimas que se uniram por algum erro.
				if(Vector3.Dot(vv1,vv2) < -.99f || v1d<0.1f || v2d<0.1f)
				{
					//Se tiver o vertice salvo ainda, desconsiderar.
					if(!points.Contains(v))
						points.Add(v);
				}			
			}
		}
		
		//Informa dois pontos tocados pelos vertices
		Edge e = new Edge();

		//Se achou os dois pontos
		if(points.Count>1)
		{
			e.v1 = points[0];
			e.v2 = points[1];
		}
		else
		{
			// With one point, v2 is the origin. With no points, points[0] throws, so the two areas
			// must share at least one vertex.
			e.v1 = points[0];
			e.v2 = Vector3.zero;
		}		
		
		return e;
	}
}
