/*
 * Serializable purchase entry pairing a product kind with an integer amount; Coin is explicitly 0.
 */
using  System;
using  UnityEngine;

[System.Serializable]
public struct ProductDetail
{
    public ProductIAPType type;
    public int value;  
}

[System.Serializable]
public enum ProductIAPType
{
    Coin = 0,Bomb,Column,Row,Color, UnlimitLife,Life,Lucky
}
