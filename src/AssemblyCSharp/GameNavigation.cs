/*
 * Tracks the game's current screen or mode as one static state and checks requested moves against
 * a fixed transition table. Each table entry lists the states reachable forward from a state, plus
 * one back state. SetGameState and SetGameStateOnly accept a move only if the target is one of
 * those, while the CurrentState setter accepts any value. Every accepted move that changes the
 * state calls OnGameStateChanged with the new state before the current field is overwritten. gMain
 * is shared data that callers assign and the handler reads for some states.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AssemblyCSharp
{
    public static class GameNavigation
    {
        /// <summary>
        /// Assigned by callers. OnGameStateChanged dereferences it when RACE_FINISH or PAUSE is
        /// entered, so it must be set before either state is reached or a NullReferenceException
        /// follows.
        /// </summary>
        public static GlobalMain gMain { get; set; }

        /// <summary>
        /// Holds the state before the latest change made through CurrentState or SetGameState.
        /// SetGameStateOnly leaves it untouched, so after that call it can lag more than one step
        /// behind.
        /// </summary>
        public static GAME_STATE LastState
        {
            get
            {
                return mLastGameSate;
            }
        }


        public static GAME_STATE CurrentState
        {
            get
            {
                return mCurrentGameState;
            }

            // This setter skips the table check, so any value is accepted. The handler is passed
            // value, and only when it differs from the current state.
            set
            {
                // The order matters: the old current state must be saved before the handler reads
                // it as LastState and before value overwrites it.
                mLastGameSate = mCurrentGameState;

                if (mLastGameSate != value)
                {
                    OnGameStateChanged(value, gMain);
                }

                mCurrentGameState = value;
            }
        }

        /// <summary>
        /// Reads the table entry for the current state. The indexer throws KeyNotFoundException if
        /// CurrentState was set to a value with no entry. It returns the stored array itself, so
        /// writing into the result alters the table.
        /// </summary>
        public static GAME_STATE[] NextStates
        {
            get
            {
                return NavigationDictionary[mCurrentGameState].nextState;
            }
        }

        /// <summary>
        /// For entries whose back state is NONE, such as INGAME or PAUSE, a request for NONE passes
        /// the back check in both Set methods.
        /// </summary>
        public static GAME_STATE PervState
        {
            get
            {
                return NavigationDictionary[mCurrentGameState].pervState;
            }
        }

        /// <summary>
        /// Both fields start at NONE, which has its own table entry, so lookups work before the
        /// first move.
        /// </summary>
        private static GAME_STATE mCurrentGameState = GAME_STATE.NONE;
        private static GAME_STATE mLastGameSate = GAME_STATE.NONE;


        /// <summary>
        /// Maps each state to its forward targets and a single back state. The key, not the step's
        /// first argument, decides which entry a lookup returns. A state may list itself, as
        /// COINSHOP does; such a request then succeeds without firing the handler. The NONE entry's
        /// forward array has one element, the enum's default value.
        /// </summary>
        private static readonly Dictionary<GAME_STATE, NavigationStep> NavigationDictionary =
            new Dictionary<GAME_STATE, NavigationStep>
            {
                {
                    GAME_STATE.NONE,
                    new NavigationStep(
                        GAME_STATE.NONE,
                        new GAME_STATE[1],
                        GAME_STATE.NONE
                        )
                },
                {
                    GAME_STATE.MAINMENU,
                    new NavigationStep(
                        GAME_STATE.MAINMENU,
                        new[]
                        {
                            GAME_STATE.COINSHOP,
                            GAME_STATE.CREDITS,
                            GAME_STATE.LEVEL_SELECTOR,
                            GAME_STATE.OPTIONS
                        },
                        GAME_STATE.NONE
                        )
                },
                {
                    GAME_STATE.COINSHOP,
                    new NavigationStep(
                        GAME_STATE.COINSHOP,
                        new[]
                        {
                            GAME_STATE.COINSHOP,
                            GAME_STATE.MAINMENU,
                            GAME_STATE.OPTIONS,
                            GAME_STATE.CREDITS,
                            GAME_STATE.LEVEL_SELECTOR
                        },
                        GAME_STATE.MAINMENU
                        )
                },
                {
                    GAME_STATE.CREDITS,
                    new NavigationStep(
                        GAME_STATE.CREDITS,
                        new[]
                        {
                            GAME_STATE.MAINMENU,
                            GAME_STATE.COINSHOP
                        },
                        GAME_STATE.MAINMENU
                        )
                },
                {
                    GAME_STATE.OPTIONS,
                    new NavigationStep(
                        GAME_STATE.OPTIONS,
                        new[]
                        {
                            GAME_STATE.MAINMENU,
                            GAME_STATE.COINSHOP
                        },
                        GAME_STATE.MAINMENU
                        )
                },
                {
                    GAME_STATE.LEVEL_SELECTOR,
                    new NavigationStep(
                        GAME_STATE.LEVEL_SELECTOR,
                        new[]
                        {
                            GAME_STATE.MAINMENU,
                            GAME_STATE.INGAME_TUTORIAL,
                            GAME_STATE.INGAME,
                            GAME_STATE.COINSHOP
                        },
                        GAME_STATE.MAINMENU
                        )
                },
                {
                    GAME_STATE.INGAME,
                    new NavigationStep(
                        GAME_STATE.INGAME,
                        new[]
                        {
                            GAME_STATE.PAUSE,
                            GAME_STATE.RACE_FINISH
                        },
                        GAME_STATE.NONE
                        )
                },
                {
                    GAME_STATE.RACE_FINISH,
                    new NavigationStep(
                        GAME_STATE.INGAME,
                        new[]
                        {
                            GAME_STATE.INGAME,
                            GAME_STATE.RACE_FINISH_OFFERGUY,
                            GAME_STATE.MAINMENU,
                            GAME_STATE.LEVEL_SELECTOR
                        },
                        GAME_STATE.NONE
                        )
                },
                {
                    GAME_STATE.PAUSE,
                    new NavigationStep(
                        GAME_STATE.PAUSE,
                        new[]
                        {
                            GAME_STATE.INGAME,
                            GAME_STATE.LEVEL_SELECTOR,
                            GAME_STATE.COINSHOP,
                            GAME_STATE.RACE_FINISH_OFFERGUY
                        },
                        GAME_STATE.NONE
                        )
                },
                {
                    GAME_STATE.INGAME_TUTORIAL,
                    new NavigationStep(
                        GAME_STATE.INGAME_TUTORIAL,
                        new[]
                        {
                            GAME_STATE.INGAME
                        },
                        GAME_STATE.INGAME
                        )
                },
                {
                    GAME_STATE.RACE_FINISH_OFFERGUY,
                    new NavigationStep(
                        GAME_STATE.RACE_FINISH_OFFERGUY,
                        new[]
                        {
                            GAME_STATE.INGAME,
                            GAME_STATE.MAINMENU,
                            GAME_STATE.LEVEL_SELECTOR,
                            GAME_STATE.COINSHOP,
                            GAME_STATE.INGAME_TUTORIAL,
                            GAME_STATE.RACE_FINISH_COINSHOP,
                            GAME_STATE.LEVEL_SELECTOR
                        },
                        GAME_STATE.NONE
                        )
                },
                {
                    GAME_STATE.RACE_FINISH_COINSHOP,
                    new NavigationStep(
                        GAME_STATE.RACE_FINISH_COINSHOP,
                        new[]
                        {
                            GAME_STATE.RACE_FINISH_OFFERGUY
                        },
                        GAME_STATE.NONE
                        )
                }
            };


        /// <summary>
        /// Uses the same table check as SetGameState, trying forward targets first and then the
        /// back state, but never updates mLastGameSate. Both LastState inside the handler and
        /// LastState afterwards still name whatever an earlier move saved. On refusal nothing
        /// changes and false is returned.
        /// </summary>
        public static bool SetGameStateOnly(GAME_STATE nextState)
        {
            var step = NavigationDictionary[mCurrentGameState];

            // Linear scan where the first match returns. A target listed twice, as LEVEL_SELECTOR
            // is for RACE_FINISH_OFFERGUY, behaves the same as one listed once.
            foreach (var state in step.nextState)
            {
                if (state == nextState)
                {
                    if (mCurrentGameState != nextState)
                    {
                        OnGameStateChanged(nextState, gMain);
                    }


                    mCurrentGameState = nextState;


                    return true;
                }
            }

            //проверка на возврат назад

            if (NavigationDictionary[CurrentState].pervState == nextState)
            {
                if (mCurrentGameState != nextState)
                {
                    OnGameStateChanged(nextState, gMain);
                }

                mCurrentGameState = nextState;


                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: from MAINMENU, SetGameState(COINSHOP) finds COINSHOP in the forward list, saves
        /// MAINMENU as last, and logs the coin-shop event with From set to MAINMENU. It then stores
        /// COINSHOP and returns true. From CREDITS, a request for LEVEL_SELECTOR is neither in
        /// {MAINMENU, COINSHOP} nor the back state MAINMENU, so it returns false and changes
        /// nothing.
        /// </summary>
        public static bool SetGameState(GAME_STATE nextState)
        {
            var step = NavigationDictionary[mCurrentGameState];

            foreach (var state in step.nextState)
            {
                if (state == nextState)
                {
                    // The handler runs after mLastGameSate is set, so LastState inside it is the
                    // state being left.
                    mLastGameSate = mCurrentGameState;

                    // A self-transition such as COINSHOP to COINSHOP still overwrites LastState
                    // with the current state and returns true, but skips the handler.
                    if (mLastGameSate != nextState)
                    {
                        OnGameStateChanged(nextState, gMain);
                    }

                    mCurrentGameState = nextState;

                    return true;
                }
            }

            //проверка на возврат назад

            if (NavigationDictionary[CurrentState].pervState == nextState)
            {
                // Back moves get the same bookkeeping as forward ones, so LastState is the state
                // being left whichever branch accepts.
                mLastGameSate = mCurrentGameState;

                if (mLastGameSate != nextState)
                {
                    OnGameStateChanged(nextState, gMain);
                }

                mCurrentGameState = nextState;

                return true;
            }

            return false;
        }


        /// <summary>
        /// True for the tutorial, racing, pause, race finish and both finish-screen states; false
        /// for menus, shop, credits, options, level selector and NONE. It only compares values, so
        /// it works for states with no table entry.
        /// </summary>
        public static bool IsInGameMode()
        {
            if (CurrentState == GAME_STATE.INGAME_TUTORIAL
                || CurrentState == GAME_STATE.RACE_FINISH
                || CurrentState == GAME_STATE.RACE_FINISH_COINSHOP
                || CurrentState == GAME_STATE.RACE_FINISH_OFFERGUY
                || CurrentState == GAME_STATE.INGAME
                || CurrentState == GAME_STATE.PAUSE)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// curState is the state being entered, while mCurrentGameState still holds the state being
        /// left. States without a case, such as MAINMENU or LEVEL_SELECTOR, trigger nothing here.
        /// </summary>
        private static void OnGameStateChanged(GAME_STATE curState, GlobalMain gM)
        {
            switch (curState)
            {
                case GAME_STATE.COINSHOP:
                    // From is LastState, which is the state being left only when the move came
                    // through SetGameState or the CurrentState setter.
                    FlurryAndroid.logEvent(FLURRY_EVENTS.COIN_SHOP_OPEN.ToString(),
                        new Dictionary<string, string> {{"From", LastState.ToString()}});
                    break;
                case GAME_STATE.RACE_FINISH:


                    if (!gM.IsPlayerPayedAtOnce)
                    {
                    }

                    break;
                // The finish-screen coin shop logs the same event name as COINSHOP, so the two are
                // told apart only by the From value.
                case GAME_STATE.RACE_FINISH_COINSHOP:
                    FlurryAndroid.logEvent(FLURRY_EVENTS.COIN_SHOP_OPEN.ToString(),
                        new Dictionary<string, string> {{"From", LastState.ToString()}});
                    break;
                case GAME_STATE.PAUSE:


                    if (!gM.IsPlayerPayedAtOnce)
                    {
                    }

                    break;
            }
        }
    }
}
