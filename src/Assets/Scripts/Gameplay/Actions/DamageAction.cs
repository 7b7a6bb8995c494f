/*
 * Damages a unit in play on either side and reports the defense damaged. perform runs check first
 * and resolves at once when it passes. The effect stores the result of source.damage() in
 * defenseDamaged, which perform then returns.
 */
using System;
public class DamageAction : Action {
	public int defenseDamaged;
	
	public DamageAction(SmartPlayer pl): base(pl) {
		name = "DamageAction";
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
	}
	
	/// <summary>
	/// Declared with an int result rather than as an override. A failed check returns 0 and
	/// resolves nothing.
	/// </summary>
	public int perform(Card source) {
		if(check(source)) {
			base.perform(source);
			
			this.source = source;
			resolve();
			return defenseDamaged;
		}
		return 0;
	}
	
	private class DefaultPerformingCondition : Effect {
		
		public DefaultPerformingCondition() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			if(source.type == Card.Type.UNIT) {
				Unit u = (Unit)source;
				// A unit that is already damaged fails, so this action does not damage it again
				// while the flag is set.
				if(!u.damaged) {
					if(player.cardsInPlay.Contains(u) || player.opponent.cardsInPlay.Contains(u)) {
						return true;
					}
				}
			}
			return false;
		}
	}
	
	private class DefaultEffect : Effect {
		
		public DefaultEffect() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			DamageAction a = (DamageAction)action;
			a.defenseDamaged = source.damage();
			return true;
		}
	}
	
	private class DefaultCost : Effect {
		
		public DefaultCost() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
	}
	
	private class DefaultTargetCondition : Effect {
		
		public DefaultTargetCondition() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
	}
}
