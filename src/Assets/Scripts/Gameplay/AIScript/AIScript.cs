/**
 * A rule based AI that plays the second player (TrainerAI, AutomatonAI).
 */
public interface AIScript
{
    string getDeckScript();
    void choosing();
    void selectTarget();
    void triggering();
}
