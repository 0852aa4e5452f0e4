/*
 * Decides by chance whether a fish of a given type is caught, and on a catch adds that type's
 * score to the shared SysDefine score and records its coin type. GrabFishProbability forwards to
 * the per-type table in GetFishResult, which passes a percent chance, a score and a coin to
 * TryCatch, and TryCatch rolls through IsHit.
 */
using UnityEngine;
using ARGame;
using System;

namespace FishGame
{
    public class FishProbability : MonoBehaviour
    {
        private static CoinType defaultCoinType = CoinType.Copper;
        /// <summary>
        /// 概率系统   用来决定指定的鱼是否中奖,如果没中奖则跑掉
        /// </summary>
        /// <param name="type">指定的鱼类型</param>
        public static bool GrabFishProbability(FishType type)
        {
            return GetFishResult(type);           
        }

        private static bool GetFishResult(FishType type)
        {
            bool state = default;
            // Types not listed here are never caught and change no shared state.
            switch (type)
            {
                case FishType.BlueTang:
                    state = TryCatch(80, 20, CoinType.Copper);
                    break;
                case FishType.ButterflyFish:
                    state = TryCatch(55, 30, CoinType.Copper);
                    break;
                case FishType.ClownFish:
                    state = TryCatch(50, 40, CoinType.Copper);
                    break;
                case FishType.Discus:
                    state = TryCatch(45, 35, CoinType.Copper);
                    break;
                case FishType.Moorish:
                    state = TryCatch(55, 30, CoinType.Copper);
                    break;
                case FishType.NapoleonFish:
                    state = TryCatch(40, 60, CoinType.Silver);
                    break;
                case FishType.Oreochromis:
                    state = TryCatch(40, 60, CoinType.Silver);
                    break;
                case FishType.Piranha:
                    state = TryCatch(30, 150, CoinType.Gold);
                    break;
                case FishType.PurpleFish:
                    state = TryCatch(35, 100, CoinType.Gold);
                    break;
                case FishType.RedRockfish:
                    state = TryCatch(30, 70, CoinType.Silver);
                    break;
                default:
                    state = false;
                    break;
            }
            return state;
        }

        private static bool TryCatch(int chance, int score,CoinType coin)
        {
            bool caught  = default;
            if (IsHit(chance))
            {
                // Score and coin are written only on a hit, so a miss leaves the previously
                // recorded coin type in place.
                ARGame.SysDefine.CurrentScore += score;
                ARGame.SysDefine.FishCoinType = coin;
                caught =  true;
            }
            else
                caught = false;

            return caught;
        }

        private static bool IsHit(int chance)
        {
            // Range with int bounds excludes the upper bound, so the roll is 0 to 99 and a chance
            // of 80 hits on 80 of the 100 values; a chance of 100 or more always hits, and 0 or
            // less never does.
            return UnityEngine.Random.Range(0, 100) < chance;
        }
    }
}
