/*
 * Holds the parsed ad list: an id, four screen positions, and the ads in the order addGameWL
 * appends them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameWLManager {

	public int id = 0;
	public Vector2 menuShowPos;
	public Vector2 storeShowPos;
	public Vector2 playShowPos;
	public Vector2 exitShowPos;
	public List<GameWL> gameWLs = new List<GameWL>();

	public void addGameWL(GameWL gameWL){
		gameWLs.Add(gameWL);
	}
}
