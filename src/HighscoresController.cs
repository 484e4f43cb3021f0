// Created by GameController; nothing uses it yet.
public class HighscoresController
{
}
