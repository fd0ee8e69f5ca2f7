/// <summary>
/// A fighter of the VS scene: one dino (VSCharacterController) or a pack acting as one
/// (VSCharacterGroupController).
/// </summary>
public interface IVSCharacter
{
	/// <summary>
	/// isFirstAttack: the round's opening strike, answered by the other side; otherwise the
	/// counter that ends the round.
	/// </summary>
	void Attack(bool isCritic, bool isFirstAttack);

	void Death();

	void PrepareToFight();

	void SetAnimationSpeed(float speed);
}
