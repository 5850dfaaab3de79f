/*
 * A Unity component that holds beat-timing state: a float timer, a BeatInfo list, an AudioSource
 * for the beat track, and a step and target that both start at 0.125. Its Start compares two
 * successive DateTime.Now readings by whole days.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MusicAnalyzer : MonoBehaviour
{
    private float mTimeCounter;
    private List<BeatInfo> mMusicData;
    private float step = 0.125f;
    private float target = 0.125f;
    private bool skip;
    private bool isPlaying;
    public AudioSource mMusicBeat;
    // Use this for initialization
    void Start()
    {
        DateTime tNow = DateTime.Now;
        DateTime tTest = DateTime.Now;
        if ((tNow - tTest).Days > 1)
        {
        }
    }

    void Play()
    {
    }

    private float allPrev = 0;
    private float allStart = 0;
    private bool startInsert;
    void Update()
    {
    }

    void AnalyzeMusicData()
    {
    }
}
