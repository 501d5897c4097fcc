/*
 * Every 120 seconds, raises by one the state of a single randomly chosen part on each farm that is
 * both mining and running, as long as some part on that farm is below its effective maximum. The
 * farm's thisState rises with it, and the farm panel is rebuilt if it is open. Farm texts are
 * updated after each pass whenever any farms exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateManager : MonoBehaviour
{

    public List<int> tempComponent = new List<int>();
    ControlComponent controlComponent;
    // Start is called before the first frame update
    void Start()
    {
        controlComponent = FindObjectOfType<ControlComponent>();
        StartCoroutine(stateRun());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator stateRun()
    {
        while (true)
        {
            // Waits first, so the first tick comes 120 seconds after start.
            yield return new WaitForSeconds(120f);
            if (controlComponent.fermList.Count > 0)
            {
                for (int i = 0; i < controlComponent.fermList.Count; i++)
                {
                    if (controlComponent.fermList[i].onMine && controlComponent.fermList[i].onRun)
                    {
                        tempComponent.Clear();
                        for (int k = 0; k < controlComponent.InvComponent.Count; k++)
                        {
                            
                            // Effective maximum raises maxState by stateUp percent and then cuts
                            // it by turbo percent, so maxState 100, stateUp 20 and turbo 10 give
                            // 120, then 120 − 12 = 108.
                            var maxState = controlComponent.InvComponent[k].maxState + controlComponent.InvComponent[k].maxState * controlComponent.InvComponent[k].stateUp / 100;
                            maxState = maxState - maxState * controlComponent.InvComponent[k].turbo / 100;
                            // onFarm is compared with the farm's list index, so parts with -1
                            // never qualify.
                            if (controlComponent.InvComponent[k].onFarm == i && controlComponent.InvComponent[k].state < maxState) 
                            {
                                tempComponent.Add(k);
                            }
                        }


                        if (tempComponent.Count > 0)
                        {
                            // Integer Range excludes the upper bound, so the pick is always a
                            // valid index into tempComponent.
                            var Random = UnityEngine.Random.Range(0, tempComponent.Count);                          
                            controlComponent.InvComponent[tempComponent[Random]].state++;
                            controlComponent.fermList[i].thisState++;
                            // The panel is rebuilt only while shown, for the farm in
                            // ShowDetailFermId.
                            if (controlComponent.fermInfoPan.activeSelf)
                            {
                                controlComponent.delItemFerm();
                                controlComponent.addItemFerm(controlComponent.ShowDetailFermId);
                            }
                        }
                        
                    }

                }
                controlComponent.UpdateTextFermsn();
            }
        }
    }
}
