using UnityEngine;

public class ParallaxHorizontalBackground : ParallaxHorizontal
{
    public SpriteRenderer backgroundChild;
    public float spacing = 0f;

    void Start()
    {
        //Se agregan las imagenes horizontales cubriendo todo lo que es visible por la camara (en el eje X) de manera que siempre se esta viendo la imagen entera
        float camHeight = GameCamera.instance.GetCamera().orthographicSize * 2f;
        float camWidth = camHeight * Camera.main.aspect; //Ancho de camara
        float terrainMinHeight = Terrain2D.GetTerrain2D().terrainMinHeight;
        // Height from terrainMinHeight up to camHeight, plus 1 unit of margin.
        float bgFromCamHeight = (camHeight - terrainMinHeight) + 1;
        float bgWidth = camWidth * 2f + 1; //Se le agrega 1 (de mas) para estar seguro que no habra espacios en blanco al mover el escenario
        Bounds spriteBounds = backgroundChild.sprite.bounds;
        float bgScale = bgFromCamHeight / spriteBounds.size.y; //escala con que dibujar la imagen
        float spriteSizeX = spriteBounds.size.x * bgScale;
        float spriteSizeY = spriteBounds.size.y * bgScale;    
        //Se cuenta la cantidad de imagenes caben en el eje X
        float totalSpriteSizeX = spriteSizeX;
        // Copies are added until the running width reaches bgWidth; e.g. sprite 10, spacing 0,
        // bgWidth 25 gives 3 copies and totalSpriteSizeX 40.
        while (true)
        {
            var background = Instantiate(backgroundChild);
            //Se posiciona dentro del mismo parent, copiandole el tamaño panel, o sea pierde su propia posición
            background.transform.SetParent(transform);
            bool salir = false;
            if (totalSpriteSizeX >= bgWidth)
            {
                salir = true;
            }
            totalSpriteSizeX += spriteSizeX + spacing;
            if(salir) break;
        }
        //Se posicionan las imagenes al comienzo del panel de modo que siempre quede visible (asumiendo que tendra scroll horizontal)
        var startPosition = new Vector2((camWidth - totalSpriteSizeX) * 0.5f + spriteSizeX * 0.5f, terrainMinHeight + spriteSizeY * 0.5f);
        for (int i = 0; i < transform.childCount; ++i)
        {
            var panelChild = transform.GetChild(i);
            // Scale and position apply to every child of this panel, not only the copies made
            // above.
            panelChild.localScale = Vector3.one * bgScale;
            panelChild.transform.position = startPosition + Vector2.right * i * (spriteSizeX + spacing);
        }
        // Splits the extra width evenly on both sides, so the wrap range in ParallaxHorizontal
        // spans totalSpriteSizeX.
        offsetX = (totalSpriteSizeX - camWidth) * 0.5f;
    }
}
