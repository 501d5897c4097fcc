/*
 * Serializable data for one job: its jobMhs values, the component, valute and experience it gives,
 * and the CPU, RAM, GPU, power, mhs and level it needs.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Jobs {
        public int id;		
        public int jobMhs;		
        public int jobMhsGo;		
        public int giftCompopent;		
        public int giftValute;		
        public int giftExp;		
        public int needCPU;		
        public int needRam;		
        public int needGpu;		
        public int needPower;		
        public int needMhs;		
        public int needLvl;		
        public bool my;		
        public bool onRun;		
        public int jobMhsLvl;		
        public int jobLvl;
}
