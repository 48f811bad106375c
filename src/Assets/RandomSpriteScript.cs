/*
 * Each time this object is enabled, picks one sprite at random from r and shows it on ok, and on
 * okfrozen too when hasfrozensprite is set.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RandomSpriteScript : MonoBehaviour
{
    public SpriteRenderer ok;
    public Sprite[] r;
    public bool hasfrozensprite;
    public SpriteRenderer okfrozen;

    void OnEnable()
    {
        int rand = UnityEngine.Random.Range(0, r.Length);
        ok.sprite = r[rand];
        if (hasfrozensprite)
            okfrozen.sprite = r[rand];
    }

}
