/*
 * Builds the shop screen: a canvas with a ShopMenu, its flowers label, an Items panel and a
 * curtain, plus a shared item prefab.
 */
using UnityEngine;
using static SceneBuilder;

public static class ShopScene
{
	private static GameObject itemPrefab;

	public static void Build()
	{
		Canvas canvas = Canvas();
		ShopMenu menu = Create<ShopMenu>("ShopMenu", canvas.transform, true);
		Transform t = menu.transform;

		// The prefab is built once and kept in the static field, so later builds reuse it.
		itemPrefab = itemPrefab ?? GameObject.Prefab("ShopMenuItem", go => {
			ShopItem(go.AddComponent<RectTransform>());
		});

		menu.Set("flowersText", Label("Flowers", t))
			.Set("itemPrefab", itemPrefab.GetComponent<ShopMenuItem>())
			.Set("itemsContainer", Panel("Items", t))
			.Set("curtain", Curtain(canvas.transform));

		Button("MainMenu", t, menu.OnMainMenu);
	}
}
