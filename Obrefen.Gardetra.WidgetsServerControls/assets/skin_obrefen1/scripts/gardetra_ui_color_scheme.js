// Gardetra widgets, skin obrefen1: client colour scheme. This skin draws every widget state
// (over, disabled, open, closed) through the classes of stylesheets/gardetra_style.css, so it
// gives the behavior script no colours of its own.
