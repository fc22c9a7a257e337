using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the background color of the top-voted list panel between two fixed colors.
/// </summary>
public class UISettings : MonoBehaviour
{
    /// <summary>
    /// Importa a Imagem de Fundo do Painel da lista dos top votados
    /// </summary>
    public Image killerNameListBG;
    /// <summary>
    /// Muda a cor do Painel para a cor original no Logo
    /// </summary>
    public void GreenKillerNameListBG()
    {
        // Same green as the "Connected!" label in TwitchConnect.
        killerNameListBG.color = new Color32(93, 154, 56, 255);
    }
    /// <summary>
    /// Muda a cor do Painel para a padrão
    /// </summary>
    public void DefaultKillerNameListBG()
    {
        // Dark grey, the panel's default color.
        killerNameListBG.color = new Color32(36, 36, 36, 255);
    }
}
