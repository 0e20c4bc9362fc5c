/*
 * Replaces the scene's lightmaps with a single entry whose far lightmap is one texture. Awake
 * applies the inspector-assigned _lightmap. The int overload picks the texture from list_lightmap
 * by index instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetLightMap : MonoBehaviour {
	public List<Texture2D> list_lightmap;
	public int lightMapIdx = 0;
	public Texture2D _lightmap;
	// Use this for initialization
	void Awake () {

		SetCurLightMap(_lightmap);

	}

	// Update is called once per frame
	void Update () {

	}



	void SetCurLightMap(int _idx){

		// A missing or empty list, or an index at or past Count, leaves the scene's lightmaps
		// unchanged.
		if(list_lightmap == null || list_lightmap.Count <= 0 || _idx >= list_lightmap.Count)
			return;

		LightmapData[] lr = new LightmapData[1];
		for (int i = 0; i < lr.Length; ++i) {

			LightmapData kk = new LightmapData ();
			kk.lightmapFar = list_lightmap[_idx];
			lr [i] = kk;
		}
		LightmapSettings.lightmaps = lr;

	
	}

	void SetCurLightMap(Texture2D map){
	
		// A null texture keeps the current lightmaps rather than clearing them.
		if (map == null)
			return;
		LightmapData[] lr = new LightmapData[1];
		for (int i = 0; i < lr.Length; ++i) {

			LightmapData kk = new LightmapData ();
			kk.lightmapFar = map;
			lr [i] = kk;
		}
		LightmapSettings.lightmaps = lr;
	}

}
