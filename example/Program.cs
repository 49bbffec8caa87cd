// The example does the Unity engine's part for the scripts in src/, and no more: it builds a scene as the
// editor would, sends Awake, loads another scene, sends Update to the arrow, and prints what the scripts did.
using System;
using System.Collections.Generic;
using UnityEngine;

AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

Application.loadedLevel = 1;
var managerObject = new GameObject("AudioManager");
var manager = managerObject.AddComponent<AudioManager>();
manager.sfxList.Add(new Audio("Jump", Clip("jump"), new List<int> { 1 }, new AudioOptions(0.5f, false, true, 1.5f)));
manager.sfxList.Add(new Audio("Coin", Clip("coin"), new List<int> { 1, 2 }));
manager.sfxList.Add(new Audio("Click", Clip("click")));
manager.bgmList.Add(new Audio("Menu", Clip("menu"), new List<int> { 1 }, new AudioOptions(0.8f, true)));
manager.bgmList.Add(new Audio("Level", Clip("level"), new List<int> { 2 }, new AudioOptions(1, true, false)));

var arrow = new GameObject("Arrow");
arrow.AddComponent<ArrowGps>();
arrow.transform.position = new Vector3(1, -1, 0);

managerObject.SendMessage("Awake");
Print("Scene 1, after Awake");

Application.loadedLevel = 2;
managerObject.SendMessage("OnLevelWasLoaded", 2);
Print("Scene 2, after OnLevelWasLoaded");

arrow.SendMessage("Update");
Console.WriteLine($"Arrow at (1, -1): {arrow.transform.rotation.eulerAngles.z} degrees about z");

void Print(string title)
{
	Console.WriteLine(title + ":");
	foreach (var sfx in manager.sfxList) { Show(manager.GetSfx(sfx.name)); }
	foreach (var bgm in manager.bgmList) { Show(manager.GetBgm(bgm.name)); }
}

void Show(AudioSource source)
{
	Console.WriteLine($"  {source.gameObject.name}: active {source.gameObject.activeSelf}, playing {source.isPlaying}, " +
		$"volume {source.volume}, pitch {source.pitch}, mute {source.mute}");
}
