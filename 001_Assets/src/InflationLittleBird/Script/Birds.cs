/*
 * At start, shows one child of the birds sequence, picked at random by a Randomizer over its
 * children.
 */
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using UnityEngine;

public class Birds : MonoBehaviour
{
    public ObjectSequence birds;
    Randomizer birds_Rnd;
    void Start()
    {

        birds_Rnd = new Randomizer(birds.children, false);
        int index = birds_Rnd.getRandom();
        birds.setCurrentChildIndex(index);


    }


}
