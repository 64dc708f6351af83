<!-- svg-basic-color.mod: no driver of SVG 1.1 Second Edition reads this module (its colour attributes
     are declared by the paint attribute modules); it declares nothing. -->
