/*
 * Starts and stops a monster's attack particle effects according to monsterInfo.Type, which is
 * compared against Type enum values cast to float. Start caches the Monster on the same object and
 * stops every particle system in the array. AttackParticlePlay and AttackParticleStop then use
 * slot 0 for every type they list, and slot 1 as well for Special and Artillery, so those types
 * need at least two entries. Ranged, Healer and Artillery move slot 0 onto the attack target
 * before playing it.
 */
using UnityEngine;

[System.Serializable]
public class ParticleManager : MonoBehaviour
{
    public GameObject startPosition;
    public ParticleSystem[] particleArray;
    Monster monster;
    bool isPlay;

    void Start()
    {
        monster = this.gameObject.GetComponent<Monster>();

        for (int i = 0; i < particleArray.Length; i++)
        {
            particleArray[i].Stop();
        }
    }

    void Update()
    {
        if (isPlay)
        {
        }
    }

    public void AttackParticlePlay()
    {
        // A Type that matches none of these branches plays nothing.
        if(monster.monsterInfo.Type == (float)Type.Melee || monster.monsterInfo.Type == (float)Type.Boss ||
            monster.monsterInfo.Type == (float)Type.None)
        {
            if (!particleArray[0].isPlaying)
            {
                particleArray[0].Play();
            }
        }
        else if (monster.monsterInfo.Type == (float)Type.Special)
        {
            if (!particleArray[0].isPlaying)
            {
                particleArray[0].Play();
            }

            if (!particleArray[1].isPlaying)
            {
                particleArray[1].Play();
            }
        }
        else if(monster.monsterInfo.Type == (float)Type.Artillery)
        {
            if (!particleArray[0].isPlaying)
            {
                // The effect is moved only while it is idle, so a running effect does not jump to
                // a new target partway through.
                particleArray[0].transform.position = monster.attackTarget.transform.position;
                particleArray[0].Play();
            }
            if(!particleArray[1].isPlaying)
            {
                particleArray[1].Play();
            }
        }
        else if(monster.monsterInfo.Type == (float)Type.Ranged || monster.monsterInfo.Type == (float)Type.Healer)
        {
            if (!particleArray[0].isPlaying)
            {
                particleArray[0].transform.position = monster.attackTarget.transform.position;
                particleArray[0].Play();
            }
        }
    }

    /// <summary>
    /// Stopping follows the play branches: Ranged and Healer stop only slot 0, while Special and
    /// Artillery stop both slots.
    /// </summary>
    public void AttackParticleStop()
    {
        if (monster.monsterInfo.Type == (float)Type.Melee || monster.monsterInfo.Type == (float)Type.Boss ||
            monster.monsterInfo.Type == (float)Type.None || monster.monsterInfo.Type == (float)Type.Ranged ||
            monster.monsterInfo.Type == (float)Type.Healer)
        {
            if (particleArray[0].isPlaying)
            {
                particleArray[0].Stop();
            }
        }
        else if (monster.monsterInfo.Type == (float)Type.Special || monster.monsterInfo.Type == (float)Type.Artillery)
        {
            if (particleArray[0].isPlaying)
            {
                particleArray[0].Stop();
            }
            if (particleArray[1].isPlaying)
            {
                particleArray[1].Stop();
            }
        }
    }
}
