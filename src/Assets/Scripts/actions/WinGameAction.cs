/*
 * Declares the player the winner. perform resolves at once. The performing condition checks for a
 * finished or tied game and records both players' remaining cards, and the effect marks the winner
 * and ends the game in the statistics.
 */
using System;
using UnityEngine;


public class WinGameAction : Action {

	 public WinGameAction(SmartPlayer pl) : base(pl) { 
		name = "WinGameAction";
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
    }

	public override void perform(Card source) {
        base.perform(source);
		resolve();
	}

    /// <summary>
    /// Holds when the game is not over and either the opponent has no resources left or conceded,
    /// provided the game type is neither NONE nor PRESET and the realm phase has been reached. It
    /// also holds when the statistics report a tie. Both paths record each player's remaining cards
    /// before returning true.
    /// </summary>
    class DefaultPerformingCondition : Effect {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) 
        {
            if(!PlayerStats.gameOver && (player.opponent.getTotalResourcesLeft() <= 0 || player.opponent.gameConceded))
			{
                if (GameHelper.gameType != GameHelper.GameType.NONE && GameHelper.gameType != GameHelper.GameType.PRESET
				&& TurnHelper.phase >= TurnHelper.Phase.REALMPHASE) {
					
					PlayerStats.setRemainingCards(player.getTotalResourcesLeft(), player.firstPlayer);
					PlayerStats.setRemainingCards(player.opponent.getTotalResourcesLeft(), player.opponent.firstPlayer);
					if (player.firstPlayer){
						Debug.Log("First player won the match");
					}            
					else{
					Debug.Log("Second player won the match");
					}				
					return true;
				}
			}
			
			if(!PlayerStats.gameOver && PlayerStats.isATie()) {
				PlayerStats.setRemainingCards(player.getTotalResourcesLeft(), player.firstPlayer);
				PlayerStats.setRemainingCards(player.opponent.getTotalResourcesLeft(), player.opponent.firstPlayer);
				Debug.Log("Players tied");
				return true;
			}
			
            return false;
		}
    }

    /// <summary>
    /// gameOver is set last. From then on, both branches of the performing condition fail, so the
    /// win cannot be recorded a second time.
    /// </summary>
    class DefaultEffect : Effect {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) {
			player.winner = true;
			PlayerStats.playerWon(player.firstPlayer);
			PlayerStats.gameOver = true;
			return true;
		}
    }

    class DefaultCost : Effect {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
    }

    class DefaultTargetCondition : Effect {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
    }
}
