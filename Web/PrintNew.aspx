<%@ Page Language="C#" AutoEventWireup="true" Inherits="PrintNew" %>
