<%@ WebService Language="C#" Class="ValteVex.ValteVex" %>
