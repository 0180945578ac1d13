/*
 * Writes one line from a fixed list to the game console on each call. The lines come in order: id
 * keeps the position between calls and goes back to 0 after the last line, so the list repeats
 * without end. The list is static and shared by every instance, while each instance keeps its own
 * position.
 */
using UnityEngine;

public class Pony : MonoBehaviour
{
    private int id = 0;
	private static string[] lines = new string[]
                                     {"The artist of this game is a genius! ", "And he had only 3 days!! ", "Awesome. It's just awesome.", "Ponies are cute.", "Everyone knows this.", "Have you looked into the mirror?", "You look just fine.", "Except if you eat babies. ", "In this case you are mean and ugly.", "And fat.", "Don't eat babies! ", "Let's just get back to ponies.", "My personal favourite pony is what  I draw.", "It's name is Csillarmika.", "It's already 3 year old.", "It showd up in previous Paper Kite games.", "It's obviously the most beautiful and gorgeous  pony in the world.", "Stop spanning that button I'm tried of coming up new lines.", "Oh come on! Seriously? You won't stop until you read all of this, right?", "Well...", "Let me tell you a joke.", "Joke.", "Happy?", "Ok this should be funny but it's just akward now for me.", "So stop.", "A I got this! I found out how can I create tons of this.", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "Stop!", "You know what?", "You are one of the very few who found the exsistence of this game and the pony button.", "I have to thank you for playing this game.", "Maybe you won't believe but worked pretty hard.", "And this is we could creat.", "I personaly think...", "Ah the others are stopping me", "No! I'm talking to the players!", "Bye"};

	public void ConsoleTrolling()
    {
        ConsoleScript.a.AddLine(lines[id]);
        // For example, with id on the last index, the line is printed, id becomes the length, and
        // the check sets it back to 0.
        id++;
        if (id == lines.Length)
        {
            id = 0;
        }
    }
	
}
