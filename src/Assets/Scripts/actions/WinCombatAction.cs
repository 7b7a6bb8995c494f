/*
 * Acknowledges a won combat. perform resolves at once with no source card, and every cost,
 * condition and effect returns true, so resolving succeeds without changing any game state in this
 * class.
 */
using System;

/** WinCombatAction implements the acknowledgment of victory in a combat
 */
public class WinCombatAction : Action {

	 public WinCombatAction(SmartPlayer pl) : base(pl) { 
		name = "WinCombatAction";
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
    }

	 /// <summary>
	 /// Passes a null source because the acknowledgment is tied to no card, then resolves without
	 /// waiting for any choice.
	 /// </summary>
	 public void perform() {
		base.perform(null);
		resolve();
	}

    class DefaultPerformingCondition : Effect {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
    }

    class DefaultEffect : Effect {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) {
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
