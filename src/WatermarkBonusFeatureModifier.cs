/*
 * Runs a slot bonus feature in which watermarks appear on reel symbols, and a win needs a set
 * number of watermarked symbols. StartBonusFeature hooks reel events and reads the reel layout.
 * PrespinBonusFeature then decides the spin's outcome and picks which visible non-blank positions
 * end up watermarked, storing them in FinalWatermarks. While the reels spin, AddWatermarkToSymbol
 * scatters random watermarks. After PrestopBonusFeature clears SpinningReel, it draws only the
 * final ones, and PlayWatermarkSound plays rising clips as each reel stops. PlayBonusFeature or
 * LoseBonusFeature then pays and animates, and the forced flags send one to the other. StoredWins
 * carries unshowable wins across spins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

#region WatermarkBonusFeatureModifier
	public class WatermarkBonusFeatureModifier : BaseBonusFeatureModifier  {

		public const string ConfigKey = "Watermark";
		/// <summary>
		/// These values are assigned to AnimationTime after a win, after a tease that shows
		/// watermarks, and after a plain loss.
		/// </summary>
		public const int WIN_ANIMATION_TIME = 4;
		public const int TEASE_ANIMATION_TIME = 1;
		public const int LOSE_ANIMATION_TIME = 0;

		public Engine.MatchXPickFeature PickFeature { get; protected set; }

		public int MatchesRequired { get { return PickFeature.Config.RewardRequiredPicks; } }
		public string CollectionName { get; set; }
		public GameObject Watermark { get; set; }
        public GameObject WatermarkWinAnim { get; set; }
        public GameObject WatermarkLoseAnim { get; set; }
		public Dictionary<string, GameObject> WatermarkWinCelebration { get; set; }
        public float WatermarkX { get; set; }
        public float WatermarkY { get; set; }
        public double WatermarkPercent { get; set; }
		public double TeaseRate { get; set; }
        public List<object> Results { get; set; }

		SimpleMachineView View;
		
		// Output Properties
		bool Hit = false;
		bool Tease = false;
		int TotalWeight = 0;
		int Matches = 0;
		int Multiplier = 0;
		int Direction = 0;
        /// <summary>
        /// Starts high so that the first result always lowers it. After the constructor it holds
        /// the smallest Matches value among all results.
        /// </summary>
        int LowestMatchCount = 99999;
		int VisibleSymbolCount = 0;
        int ReelCount = 0;
		bool SpinningReel = true;
		/// <summary>
		/// Counts the final watermarks announced so far in the current spin and selects the next
		/// sound clip. Prespin resets it.
		/// </summary>
		int MatchCounter = 0;
		List<Vector2> FinalWatermarks = new List<Vector2>();
		/// <summary>
		/// Holds the match counts of won spins that had too few non-blank symbols to show the win.
		/// It is never cleared by Prespin, so entries wait across spins until a later losing spin
		/// has room for them.
		/// </summary>
		List<int> StoredWins = new List<int>();
		string Asset;
		bool ForcedWin = false;
		bool ForcedLose = false;
        
		public WatermarkBonusFeatureModifier(List<object> machines, List<object> subMachines, List<object> offset, string featureName, List<object> sfx, double dropRate, double hitRate, double teaseRate, double watermarkPercent, string collectionName, List<object> results) : base(machines, featureName, dropRate, hitRate) {
			Watermark = Resources.Load<GameObject>("BonusFeatureEvents/Watermark/Watermark");
			WatermarkWinAnim = Resources.Load<GameObject>("BonusFeatureEvents/Watermark/WatermarkWinAnim");
			WatermarkLoseAnim = Resources.Load<GameObject>("BonusFeatureEvents/Watermark/WatermarkLoseAnim");
			WatermarkWinCelebration = new Dictionary<string, GameObject>();


			WatermarkX = Convert.ToSingle(offset[0]);
            WatermarkY = Convert.ToSingle(offset[1]);
            WatermarkPercent = watermarkPercent;
			TeaseRate = teaseRate;
			Results = results;
			SetSubMachines(subMachines);
			
			// Each result entry needs Weight, Matches and Asset here. Multiplier is read later, in
			// Prespin.
			foreach (Dictionary<string, object> result in Results) {
				TotalWeight += Convert.ToInt32(result["Weight"]);
				int matches = Convert.ToInt32(result["Matches"]);
				string asset = result["Asset"] as string;
				if (matches < LowestMatchCount) {
					LowestMatchCount = matches;
				}
				// One celebration prefab is loaded per asset name, so PlayBonusFeature can look it
				// up by the chosen result's Asset.
				WatermarkWinCelebration[asset] = Resources.Load<GameObject>("BonusFeatureEvents/Watermark/WatermarkWinCelebration_"+asset);
			}
		}
		
		public override string GetBonusType() {
			return ConfigKey;
		}

		public override void PlayBonusFeature(SimpleMachineView view, Engine.Spin spin) {
			// if this is a forced lose situation, then lose
			if (ForcedLose) {
				LoseBonusFeature(view, spin);
				return;
			}
			
			// payout
            double payout = 0;
            // Example: Multiplier 5 at a bet of 100 pays 500 credits. With Multiplier 0, payout
            // stays 0 but the win animations still play.
            if(Multiplier > 0) {
                Engine.User user = UserManager.Instance.User;
                payout = Multiplier * user.BetAmount;
                Engine.Resource currency = new Engine.Resource{ Name = "Credits", Count = payout };
                user.UpdateResource(currency);
                UserManager.Instance.Save(true);
                view.Root.UI.CurrentSlotMachineUI.UpdateCredits(UserManager.Instance.User.Credits);
                StatsManager.Instance.AppendHeartbeatStatsData("Inflow", "watermark", payout);
            }

            // watermark symbols
            foreach(Vector2 coordinates in FinalWatermarks) {
                // destroy any watermarks that already exist
                Engine.WeightedSymbol wsymbol = view.Reels[(int) coordinates.x].ReelSymbols[(int) coordinates.y];
                // Maps the stored strip index back to the displayed symbol view by matching its
                // WeightedSymbol.
                SimpleSymbol symbol = view.Reels[(int) coordinates.x].GetSymbolViews().First(w => w.WeightedSymbol == wsymbol);

                if (symbol.Watermark != null) {
                    UnityEngine.Object.Destroy(symbol.Watermark);
                    symbol.Watermark = null;
                }

                // display a celebratory watermark animation
                GameObject newWatermark = Util.InstantiateOnParent(WatermarkWinAnim, symbol.gameObject.transform);
                newWatermark.transform.localPosition = new Vector3(WatermarkX, WatermarkY, -1);
                newWatermark.transform.localScale = new Vector3(0.01f, 0.01f, 1);
                symbol.Watermark = newWatermark;
            }

            // award effect
            GameObject winCelebration = Util.InstantiateOnParent(WatermarkWinCelebration[Asset], view.gameObject.transform);
            winCelebration.transform.localPosition = new Vector3(0, 0, 0);
            winCelebration.transform.localScale = new Vector3(1, 1, 1);
            CreditAmountTarget ca = winCelebration.GetComponent<CreditAmountTarget>();
            ca.Increment(payout, false, 3);

			AnimationTime = WIN_ANIMATION_TIME;
		}

		public override void LoseBonusFeature(SimpleMachineView view, Engine.Spin spin) {
			// if this is a forced win situation, then win
			if (ForcedWin) {
				PlayBonusFeature(view, spin);
				return;
			}

			// Watermarks here mean a tease, because forced losses and plain losses leave
			// FinalWatermarks empty.
			if (FinalWatermarks.Count > 0) {
				foreach(Vector2 coordinates in FinalWatermarks) {
					// destroy any watermarks that already exist
					Engine.WeightedSymbol wsymbol = view.Reels[(int) coordinates.x].ReelSymbols[(int) coordinates.y];
					SimpleSymbol symbol = view.Reels[(int) coordinates.x].GetSymbolViews().First(w => w.WeightedSymbol == wsymbol);

					if (symbol.Watermark != null) {
						UnityEngine.Object.Destroy(symbol.Watermark);
						symbol.Watermark = null;
					}

                    // display a lose watermark animation
    				GameObject newWatermark = Util.InstantiateOnParent(WatermarkLoseAnim, symbol.gameObject.transform);
    				newWatermark.transform.localPosition = new Vector3(WatermarkX, WatermarkY, -1);
    				newWatermark.transform.localScale = new Vector3(0.01f, 0.01f, 1);
    				symbol.Watermark = newWatermark;
    			}
                AnimationTime = TEASE_ANIMATION_TIME;
			}
			else {
                AnimationTime = LOSE_ANIMATION_TIME;
            }
        }
		
		public override void InitUI(SimpleMachineRoot root) {
            // Load the hud prefab
			GameObject hudPrefab = Resources.Load("BonusFeatureEvents/Watermark/WatermarkBonusEventUI") as GameObject;

			// Create the hud and add it to the machine hud layer
			GameObject hudInstance = Util.InstantiateOnParent(hudPrefab, root.UI.CurrentSlotMachineUI.BasicFeatureUILayer.transform);

			// Hold a ref to the BasicFeatureUI component for quick reference
			root.UI.CurrentSlotMachineUI.BasicFeatureUI = hudInstance.GetComponent<BasicFeatureUI>();
			root.UI.CurrentSlotMachineUI.BasicFeatureUI.Init(Results);
		}
		
		public override void StartBonusFeature(SimpleMachineView view) {
			SpinningReel = true;

			foreach (SimpleReelView reel in view.Reels) {
				// These handlers keep watermarks and sounds in step with the reels on every later
				// spin.
				reel.OnSymbolRotation += AddWatermarkToSymbol;
				reel.OnReelStopped += PlayWatermarkSound;

				foreach (SimpleSymbol symbol in reel.GetSymbolViews()) {
					// Only non-blank visible symbols get an initial roll. SpinningReel is true, so
					// these watermarks are random.
					if (symbol.SymbolName.ToLower() != "blank") {
						AddWatermarkToSymbol(reel, symbol);
					}
				}
			}
			
            // determine visible symbol count and reel count based on the view
			Direction = 1;
            if (view.SpinReelsSpeed < 0) {
				Direction = -1;
			}
			
			// The first reel's height is used for every reel in Prespin. If StartBonusFeature has
			// not run first, this is 0 and Prespin finds no positions.
			VisibleSymbolCount = view.Reels[0].VisibleSymbolHeight;
            ReelCount = view.Reels.Count;
        }

		public override void PrespinBonusFeature(SimpleMachineView view, Engine.Spin spin) {
			SpinningReel = true;

			// pre determined output
			Hit = false;
			Tease = false;
			Matches = 0;
			Multiplier = 0;
			Asset = "";
			MatchCounter = 0;
            FinalWatermarks = new List<Vector2>();
			ForcedLose = false;
			ForcedWin = false;

            // Determine positions of all non-blank symbols
            List<Vector2> nonBlankSymbols = new List<Vector2>();
            foreach (SimpleReelView reel in view.Reels) {
               // get final symbol positions
               int finalPosition = spin.Result.FinalPositions[reel.ReelIndex];

               // add visible non blank symbols to list
               for (int symbolIndex = 0; symbolIndex < VisibleSymbolCount; symbolIndex ++) {
               		// Wraps around the strip. With 20 symbols, final position 19 and 3 visible
               		// rows, the indices are 19, 0 and 1. The stored y is this strip index, not the
               		// row.
               		int index = (finalPosition + symbolIndex) % reel.ReelSymbols.Count;
               		if (reel.ReelSymbols[index].Symbol.Name.ToLower() != "blank") {
               			nonBlankSymbols.Add(new Vector2(reel.ReelIndex, index));
               		}
               }
            }


            // if this is a supposed to be a win
            if (spin.Result.ActiveFeaturesWon.Count > 0) {
				Hit = true;

				// determine the result
                int randomNumber = UnityEngine.Random.Range(0, TotalWeight);
                foreach(Dictionary<string, object> result in Results) {
                    int weight = Convert.ToInt32(result["Weight"]);
                    if (randomNumber < weight) {
						Matches = Convert.ToInt32(result["Matches"]);
						Multiplier = Convert.ToInt32(result["Multiplier"]);
						Asset = result["Asset"] as string;
						break;
                    }
					randomNumber -= weight;
                }

				// a forced hit- add this to our list of hits for later comparison
				if (Matches > nonBlankSymbols.Count) {
					ForcedLose = true;
					StoredWins.Add(Matches);
					Matches = 0;
					Multiplier = 0;
					Asset = "";
				}
			}
			// if this is a lose situation, decide if a forced win or a tease should occur
			else {
				// determine if we can win based on the storedwins now
				int forcedMatches = StoredWins.FirstOrDefault(x => { return x <= nonBlankSymbols.Count; });

				if (forcedMatches != 0) {
					Hit = true;
					Matches = forcedMatches;
					
					foreach (Dictionary<string, object> result in Results) {
						// The multiplier and asset come from the first result with the stored
						// match count.
						if (Convert.ToInt32(result["Matches"]) == Matches) {
							Multiplier = Convert.ToInt32(result["Multiplier"]);
							Asset = result["Asset"] as string;
							ForcedWin = true;
							// The held win is paid now, so it is taken off.
							StoredWins.Remove(Matches);
							break;
						}
					}
				}
				else {
					// determine the tease
					double percentRoll = UnityEngine.Random.Range(0, 10001) / 10000d;
					if (percentRoll <= TeaseRate) {
						Tease = true;
						// The upper bound is excluded, so a tease always shows fewer watermarks
						// than any winning result needs. It is also capped by the available
						// positions.
						Matches = UnityEngine.Random.Range(1, LowestMatchCount);
						Matches = Math.Min(Matches, nonBlankSymbols.Count);
					}
				}
            }

            // for the matches that needs to occur,add a watermark to them
			for (int index = 0; index < Matches; index++) {
            	int randomNumber = UnityEngine.Random.Range(0, nonBlankSymbols.Count);
            	Vector2 coordinates = nonBlankSymbols[randomNumber];
            	nonBlankSymbols.RemoveAt(randomNumber);

				FinalWatermarks.Add(coordinates);
			}
		}

		public override void PrestopBonusFeature(SimpleMachineView view, Engine.Spin spin) {
			// stop spinning, so now display appropriate animations
			SpinningReel = false;
		}

		public void AddWatermarkToSymbol(SimpleReelView reel, SimpleSymbol symbol) {
			// add random watermarks while spinning, the final ones once stopping
			int index = reel.ReelIndex;

			// remove existing watermark
			if (symbol.Watermark != null) {
				UnityEngine.Object.Destroy(symbol.Watermark);
				symbol.Watermark = null;
			}
				
			// Each watermark is destroyed and re-rolled on every rotation, so the watermarks
			// during the spin are only for show. Their chance per symbol is WatermarkPercent, on
			// the same 0 to 1 scale as the tease roll.
			if (SpinningReel) {
				// determine if this symbol gets a watermark
				double percentRoll = UnityEngine.Random.Range(0, 10001) / 10000d;
				if (percentRoll <= WatermarkPercent) {
					GameObject newWatermark = Util.InstantiateOnParent(Watermark, symbol.gameObject.transform);
					newWatermark.transform.localPosition = new Vector3(WatermarkX, WatermarkY, -1);
					newWatermark.transform.localScale = new Vector3(0.01f, 0.01f, 1);
					symbol.Watermark = newWatermark;
				}
			}
			else {
				// if this symbol is in the final set of watermarks, add a watermark to it
				foreach (Vector2 vec in FinalWatermarks) {
					// Matches the reel index, and the symbol's strip index as found by IndexOf,
					// against the positions chosen in Prespin.
					if (index == vec.x && reel.ReelSymbols.IndexOf(symbol.WeightedSymbol) == vec.y) {
						GameObject newWatermark = Util.InstantiateOnParent(Watermark, symbol.gameObject.transform);
						newWatermark.transform.localPosition = new Vector3(WatermarkX, WatermarkY, -1);
						newWatermark.transform.localScale = new Vector3(0.01f, 0.01f, 1);
						symbol.Watermark = newWatermark;
					}
				}
			}
		}

		public void PlayWatermarkSound(SimpleReelView reelView) {
			int index = reelView.ReelIndex;

			// for each set of watermarked symbols, play sounds when the reel stops
			foreach (Vector2 vec in FinalWatermarks) {
                if (index == vec.x) {
                	MatchCounter++;
                	// Clips are numbered from 1. When clip N is missing, the counter falls back to
                	// N - 1 and the highest clip repeats. With clips 1 to 3 and five watermarks,
                	// the clips played are 1, 2, 3, 3, 3.
                	AudioClip clip = Resources.Load<AudioClip>("BonusFeatureEvents/Watermark/WatermarkSounds/WatermarkProgressiveJackpot_hit_"+MatchCounter);
                	if (clip == null) {
						MatchCounter--;
                		clip = Resources.Load<AudioClip>("BonusFeatureEvents/Watermark/WatermarkSounds/WatermarkProgressiveJackpot_hit_"+MatchCounter);
						
					}
                	if (clip != null) {
						SlotsAudioManager.Instance.Play(clip, 1.0f, 0f, clip.length, null);
					}
				}
			}
		}
	}
#endregion
